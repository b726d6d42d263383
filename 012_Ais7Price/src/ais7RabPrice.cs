/*
 * Computes the cost of one planned work on one structure from resource norms and stores it as
 * named cost components. aisRemWorkPrice.Calculate reads each resource row for the work, prices it
 * through GetResPrice and adds the parts into Items. It then evaluates the Nakl, Prib and main
 * formulas in that order, each using components already filled, and adds TrRasx and NDS on top of
 * summ. The indexer creates missing components at zero, so reading a component also adds it.
 * UpdateSQL and FillDataRow write components numbered below 100 into P columns.
 * aisRemWorkPriceIndex replaces the whole calculation with one indexed price times the volume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using AisModuleCore;
using AisDatabaseCore;
using AisIssoCore;
using AisLog;
using AisSysUtils;
using AisDatabaseCore.Drivers;

namespace Ais7Price
{
    /// <summary>
    /// Holds one named cost component and its amount. The constructor without a value starts the
    /// amount at zero.
    /// </summary>
    public class aisRemRabPriceItem
    {
        public ais7PriceFormulaValue fValue { get; protected set; }
        public Double Value { get; set; }

        public aisRemRabPriceItem(ais7PriceFormulaValue fValue)
        {
            this.Value = 0d;
            this.fValue = fValue;
        }

        public aisRemRabPriceItem(ais7PriceFormulaValue fValue, double value)
        {
            this.Value = value;
            this.fValue = fValue;
        }
    }
    public class aisRemWorkPrice
    {
        /// <summary>
        /// An index of 1 makes Volume equal to the volume passed in, for instances built by Zero.
        /// </summary>
        private class aisResourcePriceZero : aisResourcePrice
        {
            public override double IndValue(int dbId, int cRem)
            {
                return 1d;
            }
        }
        internal static aisRemWorkPrice Zero(int cIsso, int cRemRab, double volume)
        {
            return new aisRemWorkPrice(cIsso, cRemRab, volume, new aisResourcePriceZero());
        }
        /// <summary>
        /// Resolved from the coordinator when each instance is built, even when an explicit data
        /// source is passed.
        /// </summary>
        protected aisResourcePrice rPriceData = aisAppCoordinator.Instance.GetModule<aisResourcePrice>();

        public List<aisRemRabPriceItem> Items { get; protected set; }
        public int CIsso { get; protected set; }
        public int CRem { get; protected set; }
        /// <summary>
        /// VolumeBase divided by the index from the price data: 200 with an index of 100 gives 2.
        /// </summary>
        public double Volume { get { return VolumeBase/RemVolValue; } }
        public double VolumeBase { get; protected set; }

        public double RemVolValue { get; protected set; }

        public aisRemWorkPrice(int cIsso, int cRemRab, double volume, aisResourcePrice data = null)
        {
            CIsso = cIsso;
            CRem = cRemRab;
            // A NaN volume, like the NaN some volume calculators return, is stored as zero.
            VolumeBase = (double.IsNaN(volume) ? 0d : volume);
            Items = new List<aisRemRabPriceItem>();

            // The index comes from the given data source if one is passed, otherwise from the
            // resolved module, for the current database and this work.
            this.RemVolValue = (data == null ? this.rPriceData.IndValue(aisAppCoordinator.Instance.DatabaseId, CRem) : data.IndValue(aisAppCoordinator.Instance.DatabaseId, CRem));
        }

        /// <summary>
        /// Get-or-create: a missing component is added with value 0, so simply reading a value adds
        /// it to Items.
        /// </summary>
        public aisRemRabPriceItem this[ais7PriceFormulaValue fValue] {
            get { 
                aisRemRabPriceItem answer = Items.FirstOrDefault(i => i.fValue == fValue);
                if (answer == null)
                {
                    answer = new aisRemRabPriceItem(fValue);
                    Items.Add(answer);
                }
                return answer;
            }
        }
        /// <summary>
        /// The indexer already creates missing items, so this only overwrites the value.
        /// </summary>
        public void SetValue(ais7PriceFormulaValue fValue, double value)
        {
            aisRemRabPriceItem data = this[fValue];
            if (data == null)
            {
                data = new aisRemRabPriceItem(fValue);
                Items.Add(data);
            }

            data.Value = value;
        }
        /// <summary>
        /// Adds to the component's amount. AddRange relies on this to total several resources of
        /// the same kind.
        /// </summary>
        public void AddValue(ais7PriceFormulaValue fValue, double value)
        {
            aisRemRabPriceItem data = this[fValue];
            if (data == null)
            {
                data = new aisRemRabPriceItem(fValue);
                Items.Add(data);
            }

            data.Value += value;
        }
        public void AddRange(IEnumerable<aisRemRabPriceItem> collection)
        {
            foreach (aisRemRabPriceItem itm in collection)
                AddValue(itm.fValue, itm.Value);
        }

        public string UpdateSQL()
        {
            // Components numbered 100 or more give an empty string and are filtered out, and
            // Distinct drops enum names that share a number. A component never added is written as
            // 0; any other is formatted by ToDbString with "f3".
            string vSQl = string.Join(", ", Enum.GetValues(typeof(ais7PriceFormulaValue)).OfType<ais7PriceFormulaValue>().Distinct().ToList().ConvertAll<string>
                (fv => (int)fv < 100 ? (Items.Any(i => i.fValue == fv)
                                   ? string.Format("P{0}={1}", (int)fv, this[fv].Value.ToDbString("f3"))
                                   : string.Format("P{0}=0", (int)fv)) : "").Where(i => !String.IsNullOrEmpty(i)));

            // Updates the i_rem_plan row keyed by this structure and this work.
            vSQl = string.Format("update i_rem_plan set {0} where c_isso={1} and c_rem={2}", vSQl, CIsso, CRem);
            return vSQl;
        }

        public void FillDataRow(DataRow row)
        {
            // Uses the same column rule as UpdateSQL: P plus the component number, with zero where
            // the component is absent. The row must have those columns.
            foreach (ais7PriceFormulaValue fv in Enum.GetValues(typeof(ais7PriceFormulaValue)))
                if ((int)fv < 100)
                    row[string.Format("P{0}", (int)fv)] = (Items.Any(i => i.fValue == fv) ? this[fv].Value : 0d);
        }

        public static void FillZero(DataRow row)
        {
            // Clears P1 to P10 and skips any column the table lacks.
            for (int p = 1; p <= 10; p++)
                if (row.Table.Columns.Contains(string.Format("P{0}", p)))
                    row[string.Format("P{0}", p)] = 0;
        }

        /// <summary>
        /// Splits one resource's cost by resource type. For a machinery example with price1 10,
        /// price2 4, Volume 2, resVolume 3 and mashUse 1.5, ZpMash is 4·2·3·1.5 = 36 and StMex is
        /// (10−4)·2·3 = 36. Other resource types give an empty array.
        /// </summary>
        public virtual aisRemRabPriceItem[] GetResPrice(aisPriceTreeItem issoItem, int cRes, double resVolume, double mashUse)
        {
            bool flg;
            double price1 = issoItem.GetPrice(cRes, ais7ResourcePriceType.price1, out flg);
            switch(aisResourcePrice.GetResourceType(cRes)){
                case aisResourceType.Worker: return 
                    new aisRemRabPriceItem[] { new aisRemRabPriceItem(ais7PriceFormulaValue.ZpRab, price1 * Volume * resVolume) };
                case aisResourceType.Machinery:
                    double price2 = issoItem.GetPrice(cRes, ais7ResourcePriceType.price2, out flg);
                    return new aisRemRabPriceItem[] { 
                        new aisRemRabPriceItem(ais7PriceFormulaValue.ZpMash, price2 * Volume * resVolume * mashUse),
                        new aisRemRabPriceItem(ais7PriceFormulaValue.StMex, (price1 - price2) * Volume * resVolume)
                    };
                case aisResourceType.Material: return
                    new aisRemRabPriceItem[] { new aisRemRabPriceItem(ais7PriceFormulaValue.StMat, price1 * Volume * resVolume) };
            }
        
            return new aisRemRabPriceItem[0];
        }
        internal virtual void Calculate()
        {
            #region Инициализация
            // Cleared so that repeated calls start fresh. If the structure has no price tree item,
            // the result stays empty.
            Items.Clear();
            aisPriceTreeItem issoItem = rPriceData.GetItem4Isso(CIsso);
            if (issoItem == null)
                return;

            #endregion Инициализация

            #region Расчет
            bool isADP = false;
            foreach (DataRow data in rPriceData.RemVolumeData(aisAppCoordinator.Instance.DatabaseId, ("c_rem=" + this.CRem.ToString())))
            {
                // Overwritten on every row, so the flag ends up reflecting the last row. With no
                // rows it stays false.
                isADP = Convert.ToInt16(data["C_TYPREM"]) == 7;
                int cRes = Convert.ToInt32(data["C_RES"]);
                double resVolume = Convert.ToDouble(data["VOL"]);
                // A null param gives 0, which makes the ZpMash part zero for machinery.
                double resMashUse = (data["param"] == DBNull.Value ? 0 : Convert.ToDouble(data["param"]));

                this.AddRange(GetResPrice(issoItem, cRes, resVolume, resMashUse));
            }
            // The flag chooses which formula set the markup provides.
            ais7FormulaString formula = issoItem.GetNakrutka().GetFormula(isADP);

            this[ais7PriceFormulaValue.kSl].Value = formula.K;

            // Every enum token is replaced by its current value. Because reading this[fv] adds
            // missing components, Items holds every enum value after this loop.
            foreach (ais7PriceFormulaValue fv in Enum.GetValues(typeof(ais7PriceFormulaValue)))
                formula.nakl = formula.nakl.Replace(ais7PriceFormula.GetSValue(fv), this[fv].Value.ToString());

            // Nakl must be set before the Prib text is filled in, and both before the main
            // formula, because later formulas refer to earlier results.
            SetValue(ais7PriceFormulaValue.Nakl, ais7PriceFormula.Exec(formula.nakl));

            foreach (ais7PriceFormulaValue fv in Enum.GetValues(typeof(ais7PriceFormulaValue)))
                formula.prib = formula.prib.Replace(ais7PriceFormula.GetSValue(fv), this[fv].Value.ToString());

            SetValue(ais7PriceFormulaValue.Prib, ais7PriceFormula.Exec(formula.prib));

            foreach (ais7PriceFormulaValue fv in Enum.GetValues(typeof(ais7PriceFormulaValue)))
                formula.main = formula.main.Replace(ais7PriceFormula.GetSValue(fv), this[fv].Value.ToString());

            SetValue(ais7PriceFormulaValue.summ, ais7PriceFormula.Exec(formula.main));

            #region Учет транспортных расходов и НДС
            // Both percentages are taken from summ before it is increased. With summ 1000,
            // Transport 5 and NDS 20, TrRasx is 50, NDS is 200 and summ becomes 1250.
            SetValue(ais7PriceFormulaValue.TrRasx, this[ais7PriceFormulaValue.summ].Value * formula.Transport/100);
            SetValue(ais7PriceFormulaValue.NDS, this[ais7PriceFormulaValue.summ].Value * formula.NDS/100);

            this[ais7PriceFormulaValue.summ].Value = this[ais7PriceFormulaValue.summ].Value + this[ais7PriceFormulaValue.TrRasx].Value + this[ais7PriceFormulaValue.NDS].Value;
            #endregion Учет транспортных расходов и НДС
            #endregion Расчет
        }
    }
    public class aisRemWorkPriceIndex : aisRemWorkPrice
    {
        /// <summary>
        /// Ignores resources. It clears the components and sets only summ, as the index price for
        /// the current year and the structure's zone times Volume.
        /// </summary>
        internal override void Calculate()
        {
            #region Инициализация
            aisResourcePrice resPrice = aisAppCoordinator.Instance.GetModule<aisResourcePrice>();
            Items.Clear();
            aisPriceTreeIssoItem issoItem = resPrice.GetItem4Isso(CIsso);
            if (issoItem == null)
                return;
            Guid zona = issoItem.IndexZona;
            #endregion Инициализация

            #region Расчет
            IndexPrice.aisIPValue value = Ais7Price.IndexPrice.aisIPRem.GetPrice(this.CRem, DateTime.Today.Year, zona);
            this[ais7PriceFormulaValue.summ].Value = value.Value * this.Volume;
            #endregion Расчет
        }
        public aisRemWorkPriceIndex(int cIsso, int cRemRab, double volume) : base(cIsso, cRemRab, volume, null) { }
    }
}
