/*
 * Builds a tree of hierarchy nodes from per-level lookup tables, then resolves resource prices,
 * coefficients, markup schemes and repair cycles for any node by walking up toward the root. Every
 * node reads and writes rows in the owner's shared DataSet, keyed by ID_HIERARCHY (node level plus
 * one) and ID, and the row with a null DATE_KD is the current one. Setters close the current row
 * and add a new one instead of overwriting history. makeTree must run first, because the Parent
 * and Children links it creates are what every fallback uses, and PrecachePrices merges price rows
 * in before GetPrice reads them.
 */
using AisDatabaseCore;
using AisModuleCore;
using AisIssoCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Ais7Price
{
    /// <summary>
    /// A node in the hierarchy. The root has no Parent, and its price and cycle lookups use the
    /// fixed key ID_HIERARCHY=1 and ID=0 instead of its own level and id.
    /// </summary>
    public class aisPriceTreeItem
    {
        protected aisResourcePrice.PD Owner;
        protected aisPriceTreeItem Parent;
        public int Id { get; protected set; }
        public virtual string Name { get; protected set; }
        public Int16 NodeLevel { get; protected set; }
        /// <summary>
        /// Zone read in the constructor from s_zona_map. Guid.Empty means this node has no zone of
        /// its own.
        /// </summary>
        protected Guid indexZona { get; set; }
        /// <summary>
        /// Returns the nearest zone on the path to the root, or Guid.Empty when no node on that
        /// path has one.
        /// </summary>
        public Guid IndexZona
        {
            get
            {
                if (indexZona != Guid.Empty)
                    return indexZona;
                else
                    return (Parent == null ? Guid.Empty : Parent.IndexZona);
            }
        }
        public List<aisPriceTreeItem> Children 
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gathers the lists of all Children recursively, so a node with no children yields an
        /// empty list.
        /// </summary>
        public virtual List<aisPriceTreeIssoItem> IssoList
        {
            get
            {
                List<aisPriceTreeIssoItem> LOout = new List<aisPriceTreeIssoItem>();
                foreach (var item in Children)
                    LOout.AddRange(item.IssoList);
                return LOout;
            }
        }
        /// <summary>
        /// Asks the owner for cycle rows at this node and accepts them only if at least one row's
        /// isso_cat is in cList. Otherwise it retries at the parent and ends with an empty array
        /// past the root. For example, if this level only has rows whose categories are all outside
        /// cList, the search moves one level up.
        /// </summary>
        internal DataRow[] cycleRows(int grConstr, int cRem, aisCycleCategory[] cList)
        {
            DataRow[] rows = Owner.cycleRows(NodeLevel, Id, grConstr, cRem);
            if (rows != null && rows.Length > 0)
                if (rows.Any(i => cList.Contains((aisCycleCategory)Convert.ToInt32(i["isso_cat"]))))
                    return rows;
            return (Parent == null ? new DataRow[0] : Parent.cycleRows(grConstr, cRem, cList));
        }   
        public void AddChild(aisPriceTreeItem item)
        {
            // Setting Parent here is what lets GetPrice, GetNakrutka, GetCycle and IndexZona fall
            // back upward.
            Children.Add(item);
            item.Parent = this;
        }
        /// <summary>
        /// forcePrice is true only when the price comes from a row belonging to this node itself;
        /// the root's row never sets it. An inherited price is the parent's price times this node's
        /// coefficient, applied at each level on the way down. For example, a root price of 100
        /// with K 1.2 and 1.5 on the next two levels gives the deeper node 180.
        /// </summary>
        public double GetPrice(int cRes, ais7ResourcePriceType pType, out bool forcePrice)
        {
            forcePrice = false;
            if (Parent == null)
            {
                var tt = Owner.dataSet.Tables["S_RES_PRICE"].Select("ID_HIERARCHY=1 and ID=0 and date_kd is null and c_res=" + cRes.ToString());
                if (tt.Length > 0)
                    return getPrice(tt[0], pType);
                else
                    return 0;
            }
            else
            {
                string FLT = string.Format("ID_HIERARCHY={1} and ID={2} and date_kd is null and c_res={0}", cRes, NodeLevel + 1, Id);
                var tr = Owner.dataSet.Tables["S_RES_PRICE"].Select(FLT);
                if (tr.Length > 0)
                {
                    forcePrice = true;
                    return getPrice(tr[0], pType);
                }
                else
                {
                    // The parent's flag is dropped, so an inherited price never reports as forced.
                    bool parentForce;
                    return Parent.GetPrice(cRes, pType, out parentForce) * GetK();
                }
            }
        }
        /// <summary>
        /// Uses PRICE2 for price2 and PRICE1 for any other type. A null field reads as 0.
        /// </summary>
        protected double getPrice(DataRow row, ais7ResourcePriceType pType)
        {
            string priceFld = "PRICE1";
            if (pType == ais7ResourcePriceType.price2)
                priceFld = "PRICE2";

            if (row[priceFld] == DBNull.Value)
                return 0;
            else
                return Convert.ToDouble(row[priceFld]);
        }
        /// <summary>
        /// NaN in either argument is stored as a null field. With no current row, a new one is
        /// added even when both values are NaN. With a current row, that row is closed through
        /// DATE_KD and replaced by a new one, unless both values are NaN: then no new row is added,
        /// and the node falls back to its parent's price.
        /// </summary>
        public void SetPrice(int cRes, double price1, double price2)
        {
            string FLT = string.Format("ID_HIERARCHY={1} and ID={2} and c_res={0} and date_kd is null", cRes, NodeLevel + 1, Id);
            var dt = Owner.dataSet.Tables["S_RES_PRICE"].Select(FLT);
            if (dt.Length == 0)
            {
                DataRow row = Owner.dataSet.Tables["S_RES_PRICE"].NewRow();
                row["ID_HIERARCHY"] = NodeLevel + 1;
                row["ID"] = Id;
                row["DATE_ND"] = DateTime.Now;
                row["C_RES"] = cRes;
                row["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                row["PRICE1"] = double.IsNaN(price1) ? DBNull.Value : (object)price1;
                row["PRICE2"] = double.IsNaN(price2) ? DBNull.Value : (object)price2;
                Owner.dataSet.Tables["S_RES_PRICE"].Rows.Add(row);
            }
            else if (!double.IsNaN(price1) || !double.IsNaN(price2))
            {
                dt[0]["DATE_KD"] = DateTime.Now;
                DataRow row = Owner.dataSet.Tables["S_RES_PRICE"].NewRow();
                row["ID_HIERARCHY"] = NodeLevel + 1;
                row["ID"] = Id;
                row["DATE_ND"] = DateTime.Now;
                row["C_RES"] = cRes;
                row["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                row["PRICE1"] = double.IsNaN(price1) ? DBNull.Value : (object)price1;
                row["PRICE2"] = double.IsNaN(price2) ? DBNull.Value : (object)price2;
                Owner.dataSet.Tables["S_RES_PRICE"].Rows.Add(row);
            }
            else
                dt[0]["DATE_KD"] = DateTime.Now;
        }
        /// <summary>
        /// Returns the current coefficient only when exactly one open row exists; none or several
        /// give 1.0. The coefficient is not inherited from parents.
        /// </summary>
        public double GetK()
        {
            var rows = Owner.dataSet.Tables["S_RES_K"].Select(string.Format("ID_HIERARCHY={0} and date_kd is null and ID={1}", NodeLevel + 1, Id));
            if (rows.Length == 1)
                return Convert.ToDouble(rows[0]["K"]);
            else
                return 1.0;
        }
        /// <summary>
        /// Like GetK, this needs exactly one open row. When that row is missing, it climbs to the
        /// parent and finally returns the owner's default scheme.
        /// </summary>
        public ais7Nakrutka GetNakrutka()
        {
            var rows = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Select(
                string.Format("ID_HIERARCHY={0} and date_kd is null and ID={1}", NodeLevel + 1, Id));
            if (rows.Length == 1)
                return new ais7Nakrutka(rows[0]);
            else
                if (Parent == null)
                    return Owner.defaultNakrutka;
                else
                    return Parent.GetNakrutka();           
        }
        /// <summary>
        /// A current row started today is edited in place, so several changes on one day keep a
        /// single row. An older row is closed with today's date and a new row is opened, which
        /// leaves exactly one open row per node.
        /// </summary>
        public void SetK(double newValue)
        {
            var rows = Owner.dataSet.Tables["S_RES_K"].Select(string.Format("ID_HIERARCHY={0} and date_kd is null and ID={1}", NodeLevel + 1, Id));
            if (rows.Length == 0)
            {
                DataRow row = Owner.dataSet.Tables["S_RES_K"].NewRow();
                row["ID_HIERARCHY"] = NodeLevel + 1;
                row["ID"] = Id;
                row["DATE_ND"] = DateTime.Today;
                row["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                row["K"] = newValue;
                Owner.dataSet.Tables["S_RES_K"].Rows.Add(row);
            }
            else
                if (Convert.ToDateTime(rows[0]["DATE_ND"]) == DateTime.Today)
                    rows[0]["K"] = newValue;
                else
                {
                    rows[0]["DATE_KD"] = DateTime.Today;
                    DataRow row = Owner.dataSet.Tables["S_RES_K"].NewRow();
                    row["ID_HIERARCHY"] = NodeLevel + 1;
                    row["ID"] = Id;
                    row["DATE_ND"] = DateTime.Today;
                    row["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                    row["K"] = newValue;
                    Owner.dataSet.Tables["S_RES_K"].Rows.Add(row);
                }
        }

        /// <summary>
        /// Follows the same rule as SetK (edit a row started today, otherwise close it and open a
        /// new one), storing only the scheme id.
        /// </summary>
        public void SetNakrutka(ais7Nakrutka newValue)
        {
            var rows = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Select(string.Format("ID_HIERARCHY={0} and date_kd is null and ID={1}", NodeLevel + 1, Id));
            if (rows.Length == 0)
            {
                DataRow row = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].NewRow();
                row["ID_HIERARCHY"] = NodeLevel + 1;
                row["ID"] = Id;
                row["DATE_ND"] = DateTime.Today;
                row["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                row["C_NAKRUTKA"] = newValue.id;
                Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Rows.Add(row);
            }
            else
                if (Convert.ToDateTime(rows[0]["DATE_ND"]) == DateTime.Today)
                    rows[0]["C_NAKRUTKA"] = newValue.id;
                else
                {
                    rows[0]["DATE_KD"] = DateTime.Today;
                    DataRow row = Owner.dataSet.Tables["S_NAKRUTKA_DATA"].NewRow();
                    row["ID_HIERARCHY"] = NodeLevel + 1;
                    row["ID"] = Id;
                    row["DATE_ND"] = DateTime.Today;
                    row["C_DATABASE"] = aisAppCoordinator.Instance.DatabaseId;
                    row["C_NAKRUTKA"] = newValue.id;
                    Owner.dataSet.Tables["S_NAKRUTKA_DATA"].Rows.Add(row);
                }
        }

        /// <summary>
        /// Counts edges along the longest branch. A leaf gives 0, and a node whose children are all
        /// leaves gives 1.
        /// </summary>
        public Int16 GetDepth()
        {
            if (Children.Count == 0)
                return 0;
            Int16 max = 0;
            foreach (aisPriceTreeItem node in Children)
                max = Math.Max(max, node.GetDepth());
            return (Int16)(max + 1);
        }
        /// <summary>
        /// A plain node is visible only if some child is, so a subtree without any visible leaf
        /// reports false.
        /// </summary>
        public virtual bool Visible
        {
            get { return Children.Any(i => i.Visible); }
        }
        public aisPriceTreeItem(aisResourcePrice.PD owner, int Id, string Name, Int16 NodeLevel)
        {
            this.Owner = owner;
            this.Id = Id;
            this.Name = Name;
            this.NodeLevel = NodeLevel;
            Children = new List<aisPriceTreeItem>();
            // Reads the most recent zone mapping for this node in the current database, ordered by
            // date_nd descending.
            indexZona = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<Guid>(
                    string.Format(@"select c_zona from s_zona_map 
                    where id_hierarchy = {0} and id = {1} and c_database = {2} order by date_nd desc limit 1",
                NodeLevel + 1, Id, aisAppCoordinator.Instance.DatabaseId));
        }
        /// <summary>
        /// Reads this node's child rows from the next level's lookup, where column 0 is the id and
        /// column 1 the name. It picks the node type by the child's level and recurses with issoId
        /// narrowed to the entries whose hData at that level equals the child id. At level 4 a
        /// child is created only when some entry matches it, so branches without structures are
        /// skipped there. Join runs on each child only after all children are attached.
        /// </summary>
        internal virtual void makeTree(aisResourcePrice.PD owner, Int16 level, aisResourcePrice.PD.issoInfo[] issoId)
        {
            foreach (DataRow row in owner.HData[level].GetData(Id))
            {
                int curId = Convert.ToInt32(row[0]);
                string curName = row[1].ToString();

                aisPriceTreeItem node;
                switch (level + 1)
                {
                    case 1:
                        node = new aisPriceTreeItem_level1(owner, curId, curName, (Int16)(level + 1));
                        break;
                    case 4:
                        var singleIssoId = issoId.FirstOrDefault(i => i.hData[level + 1] == curId);
                        node = (singleIssoId == null ? null : new aisPriceTreeIssoItem(owner, singleIssoId, (Int16)(level + 1)));
                        break;
                    default:
                        node = new aisPriceTreeItem(owner, curId, curName, (Int16)(level + 1));
                        break;
                }

                if (node != null)
                {
                    AddChild(node);

                    node.makeTree(owner, (Int16)(level + 1), issoId.Where(i => i.hData[level + 1] == curId).ToArray());
                }
            }
            foreach (var item in Children)
                item.Join();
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
        /// <summary>
        /// Fetches current price rows for this node from the database only when the local table has
        /// none for it, then does the same for each ancestor. This way the upward walk in GetPrice
        /// finds the rows it needs.
        /// </summary>
        public void PrecachePrices()
        {
            // precache ================
            string FLT = string.Format("ID_HIERARCHY={0} and ID={1} and date_kd is null and c_database={2}", NodeLevel + 1, Id, Owner.Db);
            int cacheCount = Convert.ToInt32(Owner.dataSet.Tables["S_RES_PRICE"].Compute("count(id)", FLT));
            if (cacheCount == 0)
            {
                var tcache = aisAppCoordinator.Instance.GetModule<IaisDatabase>().GetTable("S_RES_PRICE", FLT);
                Owner.dataSet.Tables["S_RES_PRICE"].Merge(tcache);
            }
            if (Parent != null)
                Parent.PrecachePrices();
        }
        /// <summary>
        /// Prunes bottom-up: children are cleaned first so each Visible check reflects an
        /// already-pruned subtree, then invisible children are removed.
        /// </summary>
        internal void clearUnvisible()
        {
            foreach (var item in Children)
                item.clearUnvisible();
            Children.RemoveAll(i => !i.Visible);
        }
        /// <summary>
        /// Resolves a repair cycle the way GetPrice resolves prices, but with no coefficient. The
        /// nearest node with an open S_REM_cycle row wins, and the search ends with the root's row
        /// or an empty cycle. pType is not used.
        /// </summary>
        public aisIssoCycle GetCycle(int cRem, ais7ResourcePriceType pType, out bool forcePrice)
        {
            forcePrice = false;
            if (Parent == null)
            {
                var tt = Owner.dataSet.Tables["S_REM_cycle"].Select("ID_HIERARCHY=1 and ID=0 and date_kd is null and c_rem=" + cRem.ToString());
                if (tt.Length > 0)
                    return aisIssoCycle.Parse(tt.First());
                else
                    return aisIssoCycle.Empty;
            }
            else
            {
                string FLT = string.Format("ID_HIERARCHY={1} and ID={2} and date_kd is null and c_rem={0}", cRem, NodeLevel + 1, Id);
                var tr = Owner.dataSet.Tables["S_REM_cycle"].Select(FLT);
                if (tr.Length > 0)
                {
                    forcePrice = true;
                    return aisIssoCycle.Parse(tr.First());
                }
                else
                {
                    bool parentForce;
                    return Parent.GetCycle(cRem, pType, out parentForce);
                }
            }
        }
        public void SetCycle(int cRes, double price1, double price2)
        {
            string FLT = string.Format("ID_HIERARCHY={1} and ID={2} and c_res={0} and date_kd is null", cRes, NodeLevel + 1, Id);
            var dt = Owner.dataSet.Tables["S_RES_PRICE"].Select(FLT);
            if (dt.Length == 0)
            {
                DataRow row = Owner.dataSet.Tables["S_RES_PRICE"].NewRow();
                row["ID_HIERARCHY"] = NodeLevel + 1;
                row["ID"] = Id;
                row["DATE_ND"] = DateTime.Now;
                row["C_RES"] = cRes;
                row["C_DATABASE"] = 10;
                row["PRICE1"] = double.IsNaN(price1) ? DBNull.Value : (object)price1;
                row["PRICE2"] = double.IsNaN(price2) ? DBNull.Value : (object)price2;
                Owner.dataSet.Tables["S_RES_PRICE"].Rows.Add(row);
            }
            else if (!double.IsNaN(price1) || !double.IsNaN(price2))
            {
                dt[0]["DATE_KD"] = DateTime.Now;
                DataRow row = Owner.dataSet.Tables["S_RES_PRICE"].NewRow();
                row["ID_HIERARCHY"] = NodeLevel + 1;
                row["ID"] = Id;
                row["DATE_ND"] = DateTime.Now;
                row["C_RES"] = cRes;
                row["C_DATABASE"] = 10;
                row["PRICE1"] = double.IsNaN(price1) ? DBNull.Value : (object)price1;
                row["PRICE2"] = double.IsNaN(price2) ? DBNull.Value : (object)price2;
                Owner.dataSet.Tables["S_RES_PRICE"].Rows.Add(row);
            }
            else
                dt[0]["DATE_KD"] = DateTime.Now;
        }
    }
}
