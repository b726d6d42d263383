/*
 * Recommends mass-limit signs 3.11 and 3.12 for one structure, separately for calculated and
 * expert values. Execute reads load coefficients and axle data from i_adp and derives a capacity
 * value from K_N3, scaled by K_N3_KG when present, which must stay below 27. Each sign value is
 * the largest entry of its fixed table not above that capacity; for 3.12 the capacity is first
 * divided by 2.6. When the axle count and the K_N3_MN flag are both known, the two sign conditions
 * exclude each other.
 */
using AisIssoEnum;
using AisDatabaseCore;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace AisIssoCore.IssoRecommendations
{
    /// <summary>
    /// Рекомендуемые ограничения режима движения по грузоподъемности
    /// </summary>
    public class aisIssoRWeight : ais7IssoCalculate
    {
        public override string Description { get { return "Рекомендуемые ограничения режима движения по грузоподъемности"; } }
        public override short ClcID { get { return 14; } }
        public override bool SkipWhenCheckIsso { get { return true; } }

        internal override ais7ICDefValueType[] DefTypesAvailable { get { return new[] { ais7ICDefValueType.All, ais7ICDefValueType.Construct }; } }
        #region Properties

        /// <summary>
        /// Необходимость установки знака 3.11 "Ограничение массы"
        /// </summary>
        [Description("Необходимость установки знака 3.11 \"Ограничение массы\"")]
        [AisSysUtils.PropVisibility(1, 1, 0)]
        public ais7ICValues<bool> Sign311Requared { get; protected set; }

        /// <summary>
        /// Информация на знаке 3.11
        /// </summary>
        [Description("Информация на знаке 3.11")]
        [AisSysUtils.PropVisibility(1, 1, 0)]
        public ais7ICValues<double> Sign311Info { get; protected set; }

        /// <summary>
        /// Необходимость установки знака 3.12 "Ограничения массы, приходящейся на ось транспортного средства"
        /// </summary>
        [Description("Необходимость установки знака 3.12 \"Ограничения массы, приходящейся на ось транспортного средства\"")]
        [AisSysUtils.PropVisibility(1, 1, 0)]
        public ais7ICValues<bool> Sign312Requared { get; protected set; }

        /// <summary>
        /// Информация на знаке 3.12
        /// </summary>
        [Description("Информация на знаке 3.12")]
        [AisSysUtils.PropVisibility(1, 1, 0)]
        public ais7ICValues<double> Sign312Info { get; protected set; }

        #endregion
        public override string[] PropsToShow
        {
            get
            {
                return new string[] { "Sign311Requared", "Sign311Info", "Sign312Requared", "Sign312Info" };
            }
        }
        /// <summary>
        /// Allowed values for sign 3.11 in ascending order; Execute picks the largest one not above
        /// the computed capacity.
        /// </summary>
        double[] sing311values = new double[] { 1.5, 2, 2.5, 3, 3.5, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25 };
        /// <summary>
        /// Allowed values for sign 3.12, compared with the capacity divided by 2.6.
        /// </summary>
        double[] sing312values = new double[] { 1.5, 2, 2.5, 3, 3.5, 4, 5, 6, 7, 8, 9, 10 };
        public aisIssoRWeight(int CIsso)
            : base(CIsso)
        {
            Sign311Requared = new ais7ICValues<bool>();
            Sign311Info = new ais7ICValues<double>();
            Sign312Requared = new ais7ICValues<bool>();
            Sign312Info = new ais7ICValues<double>();
        }

        public override bool Execute(bool force)
        {
            if (Executed && !force)
                return true;
            var ir = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                String.Format(@"select i_adp.K_AK, i_adp.K_AK_CLC, i_adp.K_N3, i_adp.K_N3_CLC, i_adp.K_N3_AXELS_CNT, i_adp.K_N3_KG, I_ADP.K_N3_MN from i_adp where i_adp.c_isso = {0}", CIsso)).Select().FirstOrDefault();
            // Keyed by value type: Calculate takes the _CLC columns and Expert the plain ones. A
            // NULL becomes NaN, so a missing coefficient skips that type.
            Dictionary<ais7ICValueType, double> k_n3 = new Dictionary<ais7ICValueType, double>();
            Dictionary<ais7ICValueType, double> k_ak = new Dictionary<ais7ICValueType, double>();
            if (ir != null)
            {
                // The direct casts unbox, so these columns must arrive as boxed doubles.
                k_n3.Add(ais7ICValueType.Calculate, (ir["K_N3_CLC"] == DBNull.Value) ? double.NaN : (double)ir["K_N3_CLC"]);
                k_n3.Add(ais7ICValueType.Expert, (ir["K_N3"] == DBNull.Value) ? double.NaN : (double)ir["K_N3"]);
                k_ak.Add(ais7ICValueType.Calculate, (ir["K_AK_CLC"] == DBNull.Value) ? double.NaN : (double)ir["K_AK_CLC"]);
                k_ak.Add(ais7ICValueType.Expert, (ir["K_AK"] == DBNull.Value) ? double.NaN : (double)ir["K_AK"]);
                // With no K_N3 value at all, Execute returns without setting Executed, so a later
                // call runs the query again.
                if (k_n3.Values.All(i => double.IsNaN(i)))
                    return true;
                int? k_na3_axels_cnt = (ir["K_N3_AXELS_CNT"] != DBNull.Value) ? Convert.ToInt32(ir["K_N3_AXELS_CNT"]) : new int?();
                double? k_na3_kg = (ir["K_N3_KG"] != DBNull.Value) ? (double?)ir["K_N3_KG"] : new double?();
                bool? k_na3_mn = (ir["K_N3_MN"] != DBNull.Value) ? Convert.ToBoolean(ir["K_N3_MN"]) : new bool?();
                // Both coefficients must be present and below 10.99 (K_AK) and 29.99 (K_N3);
                // otherwise this value type gets no values.
                foreach (ais7ICValueType vt in new ais7ICValueType[] { ais7ICValueType.Calculate, ais7ICValueType.Expert })
                    if (!double.IsNaN(k_n3[vt])
                        && !double.IsNaN(k_ak[vt])
                        && k_ak[vt] < 10.99
                        && k_n3[vt] < 29.99)
                    {
                        // For example, K_N3 20 with K_N3_KG 1.5 gives 20*1.5/1.2 = 25; a K_N3_KG
                        // of 1 or less, or none, leaves K_N3 unchanged.
                        var v = ((k_na3_kg != null) && (k_na3_kg > 1.0)) ? k_n3[vt] * (k_na3_kg ?? 1.0) / 1.2 : k_n3[vt];
                        // Sign 3.11 needs v below 27 and either unknown axle data or K_N3_MN false
                        // with more than two axles.
                        this.Sign311Requared[vt, ais7ICDefValueType.All] = (v < 27) && (((k_na3_mn == null) || (k_na3_axels_cnt == null)) || (!(k_na3_mn ?? true) && (k_na3_axels_cnt > 2)));
                        if (Sign311Requared[vt, ais7ICDefValueType.All])
                            Sign311Info[vt, ais7ICDefValueType.All] = sing311values.Count(i => { return (i < v); }) > 0 ? sing311values.Where(i => { return i <= v; }).Max() : 0;
                        // Sign 3.12 is considered only when K_N3_MN and the axle count are both
                        // known. Its condition (K_N3_MN true or at most two axles) is the opposite
                        // of the 3.11 branch, so both signs never hold together here.
                        if ((k_na3_mn != null) && (k_na3_axels_cnt != null))
                        {
                            // Here any K_N3_KG is applied without the greater-than-1 test; without
                            // it, K_N3 is divided by 0.833.
                            v = (k_na3_kg != null) ? k_n3[vt] * (k_na3_kg ?? 1.0) / 1.2 : k_n3[vt] / 0.833;
                            this.Sign312Requared[vt, ais7ICDefValueType.All] = ((k_na3_mn != null) && (k_na3_axels_cnt != null))
                                && (((k_na3_mn ?? true) || (k_na3_axels_cnt <= 2)) && (v < 27));
                            if (Sign312Requared[vt, ais7ICDefValueType.All])
                                Sign312Info[vt, ais7ICDefValueType.All] = sing312values.Count(i => { return (i < (v / 2.6)); }) > 0 ? sing312values.Where(i => { return i <= (v / 2.6); }).Max() : 0;
                        }
                    }
            }
            // Also reached when the row is missing, and then all values stay unset.
            Executed = true;
            return true;
        }
        public override void UpdateViews()
        {
        }
    }
}
