/*
 * Node of the resource-price tree over a PD's in-memory tables. A node at NodeLevel L with Id N
 * owns the rows whose ID_HIERARCHY is L + 1 and ID is N, so the root (level 0, Id 0) owns
 * ID_HIERARCHY 1. Reads resolve upward: a missing price becomes the parent's price times this
 * node's K, GetNakrutka falls back to the parent or the PD default, and cycle rows climb until a
 * level matches. Setters never delete; they close the current row with DATE_KD and add a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AisDatabaseCore;
using AisModuleCore;


namespace Ais7Price
{
    public class aisResourcePriceItem
    {
        protected aisResourcePrice.PD Owner;
        protected aisResourcePriceItem Parent;
        public int Id { get; protected set; }
        public virtual string Name { get; protected set; }
        public short NodeLevel { get; protected set; }
        public List<aisResourcePriceItem> Children { get; protected set; }
        /// <summary>
        /// Collects the structure leaves of the whole subtree, building a new list on every call.
        /// </summary>
        public virtual List<aisResourceIssoItem> IssoList
        {
            get
            {
                List<aisResourceIssoItem> retVal = new List<aisResourceIssoItem>();
                foreach (var i in Children)
                    retVal.AddRange(i.IssoList);
                return retVal;
            }
        }

        /// <summary>
        /// Walks up the parents until a level has at least one row whose isso_cat is in cList, then
        /// returns all of that level's rows. Reaching the root without a match yields an empty
        /// array. The level passed is NodeLevel itself, not NodeLevel + 1 as in the price filters.
        /// </summary>
        internal DataRow[] cycleRows(int grConstr, int cRem, aisCycleCategory[] cList)
        {
            var rows = Owner.cycleRows(this.NodeLevel, this.Id, grConstr, cRem);
            if (rows != null && rows.Length > 0 && rows.Any(i => cList.Contains((aisCycleCategory)Convert.ToInt32(i["isso_cat"]))))
                return rows;
            else
                return Parent != null ? Parent.cycleRows(grConstr, cRem, cList) : new DataRow[0];
        }


        /// <summary>
        /// Setting Parent here is what lets the price, nakrutka and cycle lookups climb the tree.
        /// </summary>
        public void AddChild(aisResourcePriceItem item)
        {
            Children.Add(item);
            item.Parent = this;
        }
        public double GetPrice(int cRes, ais7ResourcePriceType pType, out bool forcePrice)
        {
            forcePrice = false;
            // The root returns its own row or 0 and never sets forcePrice.
            if (Parent == null)
            {
                var priceValue = Owner.dataSet.Tables["S_RES_PRICE"]
                    .Select($"ID_HIERARCHY=1 and ID=0 and date_kd is null and c_res={cRes}");
                if (priceValue.Length > 0)
                    return getPrice(priceValue[0], pType);
                else
                    return 0;
            }
            else
            {
                var sql = $"ID_HIERARCHY={NodeLevel + 1} and ID={Id} and date_kd is null and c_res={cRes}";
                var priceValue = Owner.dataSet.Tables["S_RES_PRICE"]
                    .Select(sql);

                // The node's own row wins and sets forcePrice, and the node's K is not applied to
                // it.
                if (priceValue.Length > 0)
                {
                    forcePrice = true;
                    return getPrice(priceValue[0], pType);
                }
                else
                    return Parent.GetPrice(cRes, pType, out var _) * GetK();
            }
        }
        protected double getPrice(DataRow row, ais7ResourcePriceType pType)
        {
            // PRICE2 is read only for price2; any other type reads PRICE1, and a null cell counts
            // as 0.
            string colName = "PRICE1";
            if (pType == ais7ResourcePriceType.price2)
                colName = "PRICE2";

            if (row[colName] == DBNull.Value)
                return 0.0;
            else
                return Convert.ToDouble(row[colName]);
        }
        public void SetPrice(int cRes, double price1, double price2)
        {
            // NaN stands for no value and is stored as null. Times here use DateTime.Now, unlike
            // the date-only K and nakrutka setters, and C_DATABASE comes from the coordinator's
            // DatabaseId rather than Owner.Db.
            string sql = $"ID_HIERARCHY={NodeLevel + 1} and ID={Id} and c_res={cRes} and date_kd is null";
            var priceValue = Owner.dataSet.Tables["S_RES_PRICE"].Select(sql);
            // Without a current row, a new row is added even when both prices are NaN; GetPrice
            // then reads it as 0 with forcePrice set.
            if (priceValue.Length == 0)
            {
                //запись не найдена - создать...
                var newRow = Owner.dataSet.Tables["S_RES_PRICE"].NewRow();
                newRow["ID_HIERARCHY"] = NodeLevel + 1;
                newRow["ID"] = Id;
                newRow["DATE_ND"] = DateTime.Now;
                newRow["C_RES"] = cRes;
                newRow["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                newRow["PRICE1"] = double.IsNaN(price1) ? (object)DBNull.Value : price1;
                newRow["PRICE2"] = double.IsNaN(price2) ? (object)DBNull.Value : price2;
                Owner.dataSet.Tables["S_RES_PRICE"].Rows.Add(newRow);
            }
            else
            {
                // With a current row, any given price closes it and opens a replacement. Passing
                // both as NaN only closes it, so the node falls back to its parent's price times
                // K.
                if (!double.IsNaN(price1) || !double.IsNaN(price2))
                {
                    priceValue[0]["DATE_KD"] = DateTime.Now;

                    var newRow = Owner.dataSet.Tables["S_RES_PRICE"].NewRow();
                    newRow["ID_HIERARCHY"] = NodeLevel + 1;
                    newRow["ID"] = Id;
                    newRow["DATE_ND"] = DateTime.Now;
                    newRow["C_RES"] = cRes;
                    newRow["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                    newRow["PRICE1"] = double.IsNaN(price1) ? (object)DBNull.Value : price1;
                    newRow["PRICE2"] = double.IsNaN(price2) ? (object)DBNull.Value : price2;
                    Owner.dataSet.Tables["S_RES_PRICE"].Rows.Add(newRow);
                }
                else
                {
                    priceValue[0]["DATE_KD"] = DateTime.Now;
                }
            }
        }

        public double GetK()
        {
            var KValue = Owner.dataSet.Tables["S_RES_K"]
                .Select($"ID_HIERARCHY={NodeLevel + 1} and date_kd is null and ID={Id}");

            // Exactly one current row gives its K, while none or several give 1. K is not
            // inherited here; GetPrice compounds it along the path instead.
            if (KValue.Length == 1)
                return Convert.ToDouble(KValue[0]["K"]);
            else
                return 1;
        }
        public ais7Nakrutka GetNakrutka()
        {
            var nakrutkaValue = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Select($"ID_HIERARCHY={NodeLevel + 1} and date_kd is null and ID={Id}");

            // A single own row wins; otherwise the parent is asked, ending at
            // Owner.defaultNakrutka at the root.
            if (nakrutkaValue.Length == 1)
                return new ais7Nakrutka(nakrutkaValue[0]);
            else
                if (Parent == null)
                return Owner.defaultNakrutka;
            else
                return Parent.GetNakrutka();
        }
        public void SetK(double newValue)
        {
            var KValue = Owner.dataSet.Tables["S_RES_K"]
                .Select($"ID_HIERARCHY={NodeLevel + 1} and date_kd is null and ID={Id}");
            if (KValue.Length == 0)
            {
                //запись не найдена - создать...
                var newRow = Owner.dataSet.Tables["S_RES_K"].NewRow();
                newRow["ID_HIERARCHY"] = NodeLevel + 1;
                newRow["ID"] = Id;
                newRow["DATE_ND"] = DateTime.Today;
                newRow["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                newRow["K"] = newValue;
                Owner.dataSet.Tables["S_RES_K"].Rows.Add(newRow);
            }
            else
            {
                // A row started today is overwritten in place. Rows created here carry
                // DateTime.Today, so same-day edits match. An older row is closed today and
                // replaced, which keeps one history entry per day.
                if (Convert.ToDateTime(KValue[0]["DATE_ND"]) == DateTime.Today)
                    KValue[0]["K"] = newValue;
                else
                {
                    KValue[0]["DATE_KD"] = DateTime.Today;

                    var newRow = Owner.dataSet.Tables["S_RES_K"].NewRow();
                    newRow["ID_HIERARCHY"] = NodeLevel + 1;
                    newRow["ID"] = Id;
                    newRow["DATE_ND"] = DateTime.Today;
                    newRow["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                    newRow["K"] = newValue;
                    Owner.dataSet.Tables["S_RES_K"].Rows.Add(newRow);
                }
            }
        }
        public void SetNakrutka(ais7Nakrutka newValue)
        {
            var nakrutkaValue = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Select($"ID_HIERARCHY={NodeLevel + 1} and date_kd is null and ID={Id}");
            if (nakrutkaValue.Length == 0)
            {
                //запись не найдена - создать...
                var newRow = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].NewRow();
                newRow["ID_HIERARCHY"] = NodeLevel + 1;
                newRow["ID"] = Id;
                newRow["DATE_ND"] = DateTime.Today;
                newRow["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                newRow["C_NAKRUTKA"] = newValue.id;
                Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Rows.Add(newRow);
            }
            else
            {
                // Same per-day rule as SetK: same-day changes overwrite the row, and later ones
                // close it and add a new row holding newValue.id.
                if (Convert.ToDateTime(nakrutkaValue[0]["DATE_ND"]) == DateTime.Today)
                    nakrutkaValue[0]["C_NAKRUTKA"] = newValue.id;
                else
                {
                    nakrutkaValue[0]["DATE_KD"] = DateTime.Today;

                    var newRow = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].NewRow();
                    newRow["ID_HIERARCHY"] = NodeLevel + 1;
                    newRow["ID"] = Id;
                    newRow["DATE_ND"] = DateTime.Today;
                    newRow["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                    newRow["C_NAKRUTKA"] = newValue.id;
                    Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Rows.Add(newRow);
                }
            }

        }

        public short GetDepth()
        {
            // A leaf has depth 0, otherwise a node is one deeper than its deepest child; root →
            // child → leaf gives 2.
            if (Children.Count == 0)
                return 0;
            else
            {
                short i = 0;
                foreach (var it in Children)
                    i = Math.Max(i, it.GetDepth());
                return (short)(i + 1);
            }
        }

        public virtual bool Visible
        {
            get
            {
                // Nodes without children are invisible unless a subclass overrides Visible, so
                // only branches that reach a structure node count as visible.
                return Children.Any(i => i.Visible);
            }
        }

        public aisResourcePriceItem(aisResourcePrice.PD owner, int Id, string Name, short NodeLevel)
        {
            this.Owner = owner;
            this.Id = Id;
            this.Name = Name;
            this.NodeLevel = NodeLevel;
            this.Children = new List<aisResourcePriceItem>();
        }


        internal virtual void makeTree(aisResourcePrice.PD owner, short level, int[] issoId)
        {
            // GetData returns the child rows for this node, with column 0 as the child id and
            // column 1 as its name.
            foreach (var i in owner.HData[level].GetData(Id))
            {
                int cid = Convert.ToInt32(i[0]);
                aisResourcePriceItem item = null;
                // Level 1 nodes build their subtrees on their own threads. Level IssoLevel nodes
                // are created only for structures in issoId, and the rest are dropped. All other
                // levels get plain nodes.
                switch (level + 1)
                {
                    case 1:
                        item = new aisResourcePriceItem_level1(owner, cid, i[1].ToString(), (short)(level + 1));
                        break;
                    case aisResourcePrice.PD.IssoLevel:
                        item = issoId.Contains(cid) ? new aisResourceIssoItem(owner, cid, (short)(level + 1)) : null;
                        break;
                    default:
                        item = new aisResourcePriceItem(owner, cid, i[1].ToString(), (short)(level + 1));
                        break;
                }


                if (item != null)
                {
                    AddChild(item);
                    // For a level 1 child this call returns as soon as its thread starts, so the
                    // loop below waits for all of them.
                    item.makeTree(owner, (short)(level + 1), issoId);
                }
            }
            // Join is a no-op except on threaded nodes, so this blocks until every level 1 subtree
            // is complete.
            foreach (var i in Children)
                i.Join();
        }

        protected virtual void Join()
        {

        }

        public override string ToString()
        {
            return Name;
        }

        public void ClearCache()
        {
            Owner.ClearCache();
        }

        public void PrecachePrices()
        {
            // Reloads this node's current prices from the database only when none are cached, then
            // repeats for each ancestor, so GetPrice can climb the full chain after ClearCache.
            string filter = $"ID_HIERARCHY={NodeLevel + 1} and ID={Id} and date_kd is null and c_database={Owner.Db}";
            var cnt = Convert.ToInt32(Owner.dataSet.Tables["S_RES_PRICE"].Compute("count(id)", filter));
            if (cnt == 0)
            {
                var extP = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_RES_PRICE", filter);
                Owner.dataSet.Tables["S_RES_PRICE"].Merge(extP);
            }
            if (Parent != null)
                Parent.PrecachePrices();
        }

        internal void clearUnvisible()
        {
            // Children are pruned first, so Visible is evaluated on subtrees that are already
            // pruned.
            foreach (var child in Children)
            {
                child.clearUnvisible();
            }
            Children.RemoveAll(i => !i.Visible);
        }
    }
}
