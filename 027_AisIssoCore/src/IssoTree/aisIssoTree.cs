/*
 * Builds an in-memory tree of database tables that are reachable from a root table through their
 * dependency lists, and answers lookups on that tree. MakeTree reads the root table name from
 * V_GR_CONSTR_MAIN. The aisIssoTreeTable constructor then creates a child node for each visible
 * dependent table, recursing down the tree. After construction, MakeTree disables nodes whose
 * table is missing from an allowed-table query. When it is given an object code (CIsso), it also
 * fills row counts, row limits, sub-view links and the ForIsso display mode, and in every case it
 * finally flags IsConstr nodes. aisIssoTreeColumn wraps each non-hidden column of a node for
 * display, with its own View field.
 */
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ais7Sequrity;
using AisDatabaseCore.Drivers;
using System.IO;

namespace AisIssoCore.IssoTree
{
    public class aisIssoTree
    {
        /// <summary>
        /// Table name constant; MakeTree reads its root table name from the database rather than
        /// from this value.
        /// </summary>
        public const String RootTable = "I_ISSO";

        /// <summary>
        /// Passing -1 skips the per-object steps in MakeTree: no parent_view or s_cnct filter, no
        /// counts, no limits and no sub-view links.
        /// </summary>
        public static aisIssoTreeTable MakeTree()
        {
            return MakeTree(-1);
        }

        /// <summary>
        /// Linear search over the flattened tree by exact, case-sensitive name, returning the first
        /// match in TableList order (this node, then children depth-first) or null. TableList is
        /// rebuilt on every call, so each lookup costs a full traversal.
        /// </summary>
        public static aisIssoTreeTable GetTable(String tableName, aisIssoTreeTable rootNode)
        {
            List<aisIssoTreeTable> tls = TableList(rootNode);
            foreach (aisIssoTreeTable t in tls)
                if (t.NodeTable.Name == tableName) return t;

            return null;
        }

        /// <summary>
        /// Flattens the subtree in pre-order: the node itself, then each child's flattened list in
        /// turn. IndexOf compares references here, so separate nodes for the same table are all
        /// kept.
        /// </summary>
        public static List<aisIssoTreeTable> TableList(aisIssoTreeTable rootNode)
        {
            List<aisIssoTreeTable> toFill = new List<aisIssoTreeTable>();
            toFill.Add(rootNode);
            foreach (aisIssoTreeTable t in rootNode.Nodes)
            {
                List<aisIssoTreeTable> children = TableList(t);
                foreach (aisIssoTreeTable c in children)
                    if (toFill.IndexOf(c) == -1) toFill.Add(c);
            }

            return toFill;
        }

        /// <summary>
        /// Returns the alias of the first node named tableName (its name plus the node Id), or the
        /// bare table name when no node matches.
        /// </summary>
        public static string TableAliace(string tableName, aisIssoTreeTable root)
        {
            aisIssoTreeTable t = GetTable(tableName, root);
            if (t != null) return t.Aliace;
            return tableName;
        }

        /// <summary>
        /// Alias built from names alone, e.g. ("i_a", "c_x", "i_b") gives "i_a_c_x_i_b".
        /// </summary>
        public static string TableAliace(string tableName, string masterTableName, string masterColumnName)
        {
            return string.Format("{0}_{1}_{2}", masterTableName, masterColumnName, tableName);
        }

        /// <summary>
        /// Case-insensitive match against each row's first column; clearNodes passes the
        /// n_gr_constr column of the allowed-table query.
        /// </summary>
        private static bool IsLocated(System.Data.DataTable sTables, string tName)
        {
            foreach (DataRow r in sTables.Rows)
                if (r[0].ToString().ToUpper() == tName.ToUpper()) return true;

            return false;
        }

        /// <summary>
        /// Returns null when the root table is read-only or hidden, or when settings exclude group
        /// 10, but these checks apply only when DatabaseId is not 0. With CIsso -1 the tree gets
        /// only disabled flags and IsConstr marks.
        /// </summary>
        public static aisIssoTreeTable MakeTree(int CIsso, aisShortViewSettings settings = null)
        {
            IaisDatabase proxy = aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            // InitChildren must run on the root table before the recursive constructor reads its
            // dependencies.
            string rName = proxy.ExecSQLScalar<String>("select N_GR_CONSTR from V_GR_CONSTR_MAIN where c_gr_constr=10 ");
            var tables = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
            aisDbTable rTable = tables.DbTableInfo(rName);
            rTable.InitChildren();

            // A non-null settings object that lacks group 10 hides the whole tree, in the same way
            // as a read-only root.
            bool subsystemIsNotAllow =
                (settings != null && !settings.Groups.Contains(10));

            if (
                ((rTable.Access == aisAccess.READONLY || rTable.Access == aisAccess.HIDDEN) ||
                subsystemIsNotAllow)
                && aisAppCoordinator.Instance.DatabaseId != 0
            )
                return null;
            
            aisIssoTreeTable treeRoot = new aisIssoTreeTable(null, rTable, CIsso, settings);

            // For a specific object, the allowed list is narrowed to groups linked to the object's
            // type in s_cnct and to rows with no parent_view. Sub-view tables are therefore
            // disabled by clearNodes and attached to their parent through ChildrenInView further
            // down.
            string parentWhereStr = "";
            string issoSubSysQuery = "";
            if (CIsso != -1)
            {
                issoSubSysQuery = $@" and c_gr_constr in (select c_nmd2 from s_cnct where c_nmd1 = (select c_gr_constr from i_isso left outer join s_typisso on s_typisso.c_typisso=i_isso.c_typisso where c_isso = {CIsso})) ";
                parentWhereStr = " and parent_view is null ";
            }

            System.Data.DataTable tablesWithView = proxy.ExecSQLReader($"select n_gr_constr, c_gr_constr from v_gr_constr_main where c_gr_constr>=10 {issoSubSysQuery} {parentWhereStr} order by c_gr_constr");

            // Disabled nodes stay in the tree. Each assignment raises DisabledChanged, and for
            // nodes built with an object code it also re-raises RowsCountChanged.
            clearNodes(treeRoot, tablesWithView);

            if (CIsso != -1)
            {
                //Быстрое заполнение
                IaisSequrity sProxy = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
                string tablesSQL = "";
                // Names the security module cannot describe become empty strings and are removed
                // next, so the union query only reads known tables.
                List<string> availableTables = tablesWithView.Select().ToList().ConvertAll(t => sProxy.DbTableInfo(t["n_gr_constr"].ToString()) != null ? t["n_gr_constr"].ToString() : "");
                availableTables.RemoveAll(r => r == "");
                // A single query counts this object's rows in every table. E.g. with tables i_a
                // and i_b and CIsso 5 it reads "select 'i_a' as ngr, count(*) as cnt from i_a
                // where c_isso=5  union all select 'i_b' ...", returning one (ngr, cnt) row per
                // table.
                tablesSQL = string.Join(" union all ", availableTables.ConvertAll(t => string.Format("select '{0}' as ngr, count(*) as cnt from {0} where c_isso={1} ", t, CIsso)).ToArray());
                System.Data.DataTable rows = proxy.ExecSQLReader(tablesSQL);

                // Reads the cnct value for each group linked to the object's type; matching nodes
                // take it as MaxRowsCount.
                System.Data.DataTable maxrows = proxy.ExecSQLReader($"select n_gr_constr, cnct from v_gr_constr_main inner join s_cnct on c_nmd2=c_gr_constr where c_nmd1 = (select c_gr_constr from i_isso left outer join s_typisso on s_typisso.c_typisso=i_isso.c_typisso where c_isso = {CIsso})");
                
                
                // Full view list, searched below by parent_view to find sub-views of each node.
                System.Data.DataTable allTablesO = proxy.ExecSQLReader($"select * from v_gr_constr_main");

                // TableList is taken once before the loop. Disabled nodes get no sub-view links,
                // counts or limits of their own.
                foreach (aisIssoTreeTable t in TableList(treeRoot))
                {
                    if (!t.DisabledInTree)
                    {
                        // Links each view whose parent_view equals this node's group code,
                        // provided a node with its lower-cased name exists in the tree.
                        DataRow[] subViews = allTablesO.Select($"parent_view={t.NodeTable.C_gr_constr}");

                        foreach (DataRow dtr in subViews)
                        {
                            string tName = dtr["n_gr_constr"].ToString().ToLower();
                            aisIssoTreeTable subView = GetTable(tName, treeRoot);
                            if (subView != null)
                                t.AddChildrenInView(subView);
                        }

                        // SetView recurses, so every descendant switches to ForIsso as well,
                        // disabled ones included.
                        t.SetView(aisIssoTreeView.ForIsso);

                        // A table without a count row keeps its current RowsCount.
                        DataRow[] ri = rows.Select($"ngr='{t.NodeTable.Name}'");
                        if (ri.Length > 0)
                            t.UpdateRowsCount(Convert.ToInt32(ri[0][1]));

                        // A null limit leaves the -1 set by the constructor. The value is unboxed
                        // as short, so the column must come back as a 16-bit integer.
                        DataRow[] maxri = maxrows.Select($"n_gr_constr='{t.NodeTable.Name}'");
                        if (maxri.Length > 0)
                            if (!maxri[0].IsNull(1))
                                t.MaxRowsCount = (short)maxri[0][1];
                    }
                }
            }

            // Runs with or without an object code. Each group flagged is_constr marks its node
            // IsConstr, which MainConstr uses; codes with no node in the tree are skipped.
            System.Data.DataTable tablesWithViewData = proxy.ExecSQLReader("select c_gr_constr from V_GR_CONSTR_MAIN where is_constr = true");
            foreach (DataRow l in tablesWithViewData.Select())
            {
                aisIssoTreeTable constrNode = treeRoot.LocateNode(Convert.ToInt32(l[0]));
                if (constrNode != null)
                    constrNode.IsConstr = true;
            }

            return treeRoot;
        }

        /// <summary>
        /// Pre-order walk that only ever disables nodes. Children of a disabled node are still
        /// checked one by one.
        /// </summary>
        private static void clearNodes(aisIssoTreeTable node, System.Data.DataTable availableNodes)
        {
            if (!IsLocated(availableNodes, node.NodeTable.Name))
                node.DisabledInTree = true;
            foreach (aisIssoTreeTable t in node.Nodes)
                clearNodes(t, availableNodes);
        }

        /// <summary>
        /// Returns the deepest node shared by both root paths, compared by reference, with wt1[0]
        /// as the fallback. E.g. [R, A, B] and [R, A, C] give k = 3; at i = 1 A matches, at i = 2 B
        /// and C differ, so the result is A.
        /// </summary>
        public static aisIssoTreeTable LocateTable(aisIssoTreeTable table1, aisIssoTreeTable table2)
        {
            List<aisIssoTreeTable> wt1 = table1.WayToRoot();
            List<aisIssoTreeTable> wt2 = table2.WayToRoot();

            aisIssoTreeTable ret = wt1[0];
            int i = 1;
            int k = Math.Min(wt1.Count, wt2.Count);
            while (i < k &&
                    (object)wt1[i] == (object)wt2[i])
            {
                ret = wt1[i];
                i++;
            }


            return ret;
        }
    }

    /// <summary>
    /// One tree node holding a table's metadata, its visible columns, its child nodes and display
    /// counters; its constructor builds the whole subtree below it.
    /// </summary>
    public class aisIssoTreeTable
    {
        /// <summary>
        /// Shared counter that gives each node a distinct Id, so Aliace differs between nodes even
        /// when they hold the same table.
        /// </summary>
        protected static int idPool;
        protected String humanCaption;

        public aisDbTable NodeTable { get; protected set; }
        public int CGrConstr => NodeTable.C_gr_constr;

        /// <summary>
        /// Fetched from the coordinator on every access; nothing is cached.
        /// </summary>
        public IaisDatabase Proxy
        {
            get { return aisAppCoordinator.Instance.GetModule<IaisDatabase>(); }
        }

        public IaisSequrity SecurityProxy
        {
            get { return aisAppCoordinator.Instance.GetModule<IaisSequrity>(); }
        }

        public List<aisIssoTreeColumn> Columns { get; protected set; }
        public aisIssoTreeTable Parent { get; protected set; }
        public aisIssoTreeView View { get; protected set; }

        /// <summary>
        /// Sub-view nodes linked by MakeTree; they are other nodes of the same tree and are not
        /// added to Nodes.
        /// </summary>
        public List<aisIssoTreeTable> ChildrenInView { get; protected set; }

        public event EventHandler MaxRowsCountChanged;
        public event EventHandler RowsCountChanged;
        public event EventHandler DisabledChanged;

        public void AddChildrenInView(aisIssoTreeTable ch)
        {
            ChildrenInView.Add(ch);
        }

        /// <summary>
        /// Every assignment raises MaxRowsCountChanged, even when the value is unchanged. In
        /// ForIsso view a limit of 1 hides the count in ToString.
        /// </summary>
        public int MaxRowsCount {
            get { return maxRowsCount; }
            set {
                maxRowsCount = value;
                MaxRowsCountChanged?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so a parent takes its Id before its
        /// children are created and always has a smaller Id than its descendants.
        /// </summary>
        protected int Id = ++idPool;
        protected int maxRowsCount = 0;

        public bool IsConstr { get; set; } = false;

        private bool disabledInTree = false;

        /// <summary>
        /// Besides DisabledChanged, a node with an object code re-raises RowsCountChanged with the
        /// unchanged count. InitDisableInTree writes the backing field directly and raises neither
        /// event.
        /// </summary>
        public bool DisabledInTree {
            get { return disabledInTree; }
            set {
                disabledInTree = value;
                DisabledChanged?.Invoke(this, new EventArgs());
                if (cIsso != -1)
                    UpdateRowsCount(RowsCount);
            }
        }

        /// <summary>
        /// Acts only for object-specific trees and for tables in the fixed list; for anything else
        /// it leaves the flag unchanged.
        /// </summary>
        public void InitDisableInTree(int cIsso)
        {
            List<String> allTablesViewSource = new List<string> { "i_vodotv", "i_reg_s", "i_smotr", "i_ykr", "i_commun", "i_seism", "i_ledorez", "i_gd_p", "i_r_ps", "i_znak", "i_docum", "i_sxod", "i_dsh_ton", "i_ton_stvol", "i_vodotv", "i_smotr", "i_s_vent", "i_s_avt", "i_s_upcon", "i_s_svet", "i_s_elsnab", "i_s_fire", "i_d_sh", "i_los", "i_mmg" };

            // Any exception leaves disabledInTree at whatever value it had reached.
            if (cIsso != -1 && allTablesViewSource.IndexOf(NodeTable.Name) != -1)
            {
                IaisDatabase pr = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                try
                {
                    // Name of the table for the object's own type group, read through s_typisso
                    // and s_gr_constr.
                    String issotn = pr.ExecSQLScalar("select n_gr_constr from i_isso left outer join s_typisso on s_typisso.c_typisso=i_isso.c_typisso left outer join s_gr_constr on s_gr_constr.c_gr_constr = s_typisso.c_gr_constr where c_isso = " + cIsso.ToString()).ToString();

                    var issoTN = aisAppCoordinator.Instance.GetModule<IaisSequrity>().DbTableInfo(issotn);
                    // The node is disabled when the table has no rows for this object.
                    disabledInTree = Convert.ToInt32(pr.ExecSQLScalar($"select count(*) from {NodeTable.Name} where c_isso = {cIsso}")) == 0;

                    // Flag column name: "n" replaces the first letter of the table name, e.g.
                    // i_smotr gives n_smotr.
                    String shTab = "n" + NodeTable.Name.Substring(1, NodeTable.Name.Length - 1);
                    if (disabledInTree)
                    {
                        try
                        {
                            // An empty table is re-enabled when the flag column is true for this
                            // object, or when the type table has no such column (treated as true).
                            Object v = issoTN[shTab] != null ? pr.ExecSQLScalar($"select {shTab} from {issotn} where c_isso = {cIsso}") : true;
                            if (v != null && v != DBNull.Value && (bool)v) disabledInTree = false;
                        }
                        catch
                        { }
                    }

                }
                catch { }
            }
        }

        public string SystemCaption { get; protected set; }

        public int RowsCount { get; protected set; }

        /// <summary>
        /// Every call raises RowsCountChanged, and in ForIsso view ToString shows the new count.
        /// </summary>
        public void UpdateRowsCount(int newCount)
        {
            RowsCount = newCount;
            RowsCountChanged?.Invoke(this, new EventArgs());
        }

        public List<aisIssoTreeTable> Nodes { get; protected set; }

        public int cIsso { get; protected set; } = -1;

        /// <summary>
        /// Builds this node and, recursively, every node below it. A dependent table becomes a
        /// child only if the driver's FilterDependsOn keeps it, it is not the direct parent's
        /// table, the security module knows it and it is not hidden.
        /// </summary>
        public aisIssoTreeTable(aisIssoTreeTable parent, aisDbTable table, int cIsso, aisShortViewSettings settings = null)
        {
            // Goes through the property, so MaxRowsCountChanged is raised, but no handler can be
            // attached yet.
            MaxRowsCount = -1;
            this.cIsso = cIsso;

            Nodes = new List<aisIssoTreeTable>();
            ChildrenInView = new List<aisIssoTreeTable>();
            View = aisIssoTreeView.Caption;
            Parent = parent;
            NodeTable = table;

            Columns = new List<aisIssoTreeColumn>();

            // Hidden columns are left out, and each column takes the node's initial Caption view.
            foreach (aisDbColumn col in NodeTable.Columns)
                if (col.Access != aisAccess.HIDDEN) 
                    Columns.Add(new aisIssoTreeColumn(col, View));

            humanCaption = table.Caption;
            SystemCaption = table.Name;

            // With settings, only the dependencies that settings.Filter keeps are considered.
            List<string> dependList = settings != null ? settings.Filter(table.DependsOn) : table.DependsOn;

            foreach (String child in aisDataTableDriver.Create(table.Name).FilterDependsOn(dependList))
                if (((Parent == null || (Parent != null && Parent.NodeTable.Name != child))) && (SecurityProxy.DbTableInfo(child) != null))
                {
                    aisDbTable newTable = SecurityProxy.DbTableInfo(child);

                    newTable.InitChildren();
                    if (newTable.Access != aisAccess.HIDDEN)
                    {
                        aisIssoTreeTable child_node = new aisIssoTreeTable(this, newTable, cIsso, settings);
                        // A child's disabled state is computed after its own subtree exists; the
                        // root never receives this call.
                        child_node.InitDisableInTree(cIsso);

                        Nodes.Add(child_node);
                    }
                }
        }

        /// <summary>
        /// E.g. caption "Supports" with RowsCount 3 shows "Supports [3]" in ForIsso view, or just
        /// "Supports" when MaxRowsCount is 1.
        /// </summary>
        public override string ToString()
        {
            switch (View)
            {
                case aisIssoTreeView.Caption:
                    return humanCaption;
                case aisIssoTreeView.System:
                    return SystemCaption;
                case aisIssoTreeView.Both:
                    if (humanCaption != SystemCaption) return string.Format("{0} ({1})", humanCaption, SystemCaption);
                    return SystemCaption;
                case aisIssoTreeView.ForIsso:
                    if (RowsCount >= 0 && MaxRowsCount != 1)
                        return String.Format("{0} [{1}]", humanCaption, RowsCount);
                    else
                        return humanCaption;
            }

            return "";
        }

        public void SetView(aisIssoTreeView newView)
        {
            View = newView;
            foreach (aisIssoTreeTable t in Nodes)
                t.SetView(newView);
        }

        /// <summary>
        /// Searches direct children only, by exact case-sensitive name; returns null if there is
        /// none.
        /// </summary>
        public aisIssoTreeTable this[string name] {
            get {
                foreach (aisIssoTreeTable t in Nodes)
                    if (t.NodeTable.Name == name) return t;

                return null;
            }
        }

        /// <summary>
        /// A dotted name is followed as a path from this node. Otherwise the search is
        /// case-insensitive: this node, then its direct children, then each child's subtree in
        /// order, returning the first match.
        /// </summary>
        public aisIssoTreeTable LocateNode(string tname)
        {
            aisIssoTreeTable t;
            if (tname.Contains('.'))
            {
                t = locateNode(tname);
            }
            else
            {
                if (NodeTable.Name.Equals( tname, StringComparison.InvariantCultureIgnoreCase))
                    t = this;
                else if (Nodes != null)
                {
                    aisIssoTreeTable n = Nodes.FirstOrDefault(i => i.NodeTable.Name.Equals(tname, StringComparison.InvariantCultureIgnoreCase));
                    if ( n != null)
                        t = n;
                    else
                    {
                        foreach (aisIssoTreeTable r in Nodes)
                        {
                            n = r.LocateNode(tname);
                            if (n != null)
                                return n;
                        }
                        t = null;
                    }
                }
                else
                    t = null;

            }
            return t;
        }

        /// <summary>
        /// Same search order as the name lookup, keyed by group code, returning the first match or
        /// null.
        /// </summary>
        public aisIssoTreeTable LocateNode(int cGrConstr)
        {
            aisIssoTreeTable t;

            if (NodeTable.C_gr_constr == cGrConstr)
                t = this;
            else
                if (Nodes != null)
                {
                    aisIssoTreeTable n = Nodes.FirstOrDefault(i => i.NodeTable.C_gr_constr == cGrConstr);
                    if (n != null)
                        t = n;
                    else
                    {
                        foreach (aisIssoTreeTable r in Nodes)
                        {
                            n = r.LocateNode(cGrConstr);
                            if (n != null)
                                return n;
                        }
                        t = null;
                    }
                }
                else
                    t = null;

            return t;
        }

        /// <summary>
        /// Each part matches either the current node itself or one of its direct children. E.g.
        /// "i_isso.i_a.i_b" from a root i_isso stays on the root, then steps to child i_a, then to
        /// i_b; a part matching neither returns null.
        /// </summary>
        private aisIssoTreeTable locateNode(string tname)
        {
            aisIssoTreeTable ret = this;
            String[] path = tname.Split('.');
            for (Int32 i = 0; i < path.Length; i++)
            {
                String partName = path[i];
                aisIssoTreeTable n = ret.NodeTable.Name.Equals(partName, StringComparison.InvariantCultureIgnoreCase) ? ret : ret.Nodes.FirstOrDefault(j => j.NodeTable.Name.Equals(partName, StringComparison.InvariantCultureIgnoreCase));
                if (n == null)
                    return null;
                ret = n;
            }

            return ret;
        }

        /// <summary>
        /// Nearest node flagged IsConstr among this node and its ancestors, or null.
        /// </summary>
        public aisIssoTreeTable MainConstr()
        {
            return IsConstr ? this : Parent?.MainConstr();
        }

        /// <summary>
        /// Lists nodes from the top down to this one, stopping early at a node named rootName
        /// (case-insensitive). E.g. R→A→B with rootName "A" gives [A, B].
        /// </summary>
        public List<aisIssoTreeTable> WayToRoot(string rootName = null)
        {
            List<aisIssoTreeTable> ret = null;
            if (Parent == null || (!string.IsNullOrEmpty(rootName) && NodeTable.Name.Equals( rootName, StringComparison.OrdinalIgnoreCase) ))
                ret = new List<aisIssoTreeTable>();
            else
                ret = Parent.WayToRoot(rootName);

            ret.Add(this);

            return ret;
        }

        /// <summary>
        /// Case-insensitive match over the non-hidden columns only; returns null when none matches.
        /// </summary>
        public aisIssoTreeColumn GetColumn(string clName)
        {
            foreach (aisIssoTreeColumn c in Columns)
                if (c.Column.Name.ToUpper() == clName.ToUpper()) return c;

            return null;
        }

        /// <summary>
        /// E.g. table i_a in node Id 7 gives "i_a_7".
        /// </summary>
        public string Aliace
        {
            get { return NodeTable.Name + "_" + Id; }
        }

        /// <summary>
        /// Compares names while ignoring their first character, so "i_a" equals "v_a"; an empty
        /// name makes Substring throw.
        /// </summary>
        private bool IsTablesEqual(string table1, string table2)
        {
            return table1.Substring(1, table1.Length - 1) == table2.Substring(1, table2.Length - 1);
        }

        /// <summary>
        /// Join condition between this node and its parent, both referred to by alias. It
        /// dereferences Parent, so it needs a non-root node. The parent alias is resolved by name
        /// from the root, i.e. the first node with the parent's table name in TableList order.
        /// </summary>
        public string RefClause
        {
            get
            {
                // Walks up to the tree root for the alias lookup.
                aisIssoTreeTable r = this;
                while (r.Parent != null) r = r.Parent;

                //base table case
                if (NodeTable.LocateForeignKey(Parent.NodeTable.Name) != null)
                    return NodeTable.LocateForeignKey(Parent.NodeTable.Name).RefClause(Aliace, aisIssoTree.TableAliace(Parent.NodeTable.Name, r));
                //view table case
                else
                    if (Parent.NodeTable.TableType == aisDbObjectType.View)
                    {
                        String mainParentTable = (Parent.NodeTable as aisDbView).mainSourceTable;
                        return NodeTable.LocateForeignKey(mainParentTable).RefClause(Aliace, aisIssoTree.TableAliace(Parent.NodeTable.Name, r));
                    }
                    else
                        return "";
            }
        }
    }

    public class aisIssoTreeColumn
    {
        public aisIssoTreeView View;
        protected String humanCaption;
        protected String systemCaption;

        public aisDbColumn Column { get; protected set; }

        public bool Checked { get; set; }

        /// <summary>
        /// Image 1 marks a column that references another table without being a primary key; every
        /// other column gets image 0.
        /// </summary>
        public int RowImageID
        {
            get {
                if (Column.RefTable != null && !Column.PrimaryKey)
                    return 1; //foreign key
                else
                    return 0; //any other column
            }
        }

        public aisIssoTreeColumn(aisDbColumn column, aisIssoTreeView view)
        {
            View = view;
            Column = column;
            humanCaption = Column.Caption;
            systemCaption = Column.Name;
        }

        /// <summary>
        /// Views without a case here, such as ForIsso, give an empty base text.
        /// </summary>
        public override string ToString()
        {
            String res = "";
            switch (View)
            {
                case aisIssoTreeView.Caption:
                    res = humanCaption;
                    break;
                case aisIssoTreeView.System:
                    res = systemCaption;
                    break;
                case aisIssoTreeView.Both:
                    if (humanCaption != systemCaption) res = String.Format("{0} ({1})", humanCaption, systemCaption);
                    else res = systemCaption;
                    break;
            }

            // Prefixes the category when another column of the owning table (hidden ones included)
            // has the same caption, e.g. "Category. Length".
            return ((Column.Owner as aisDbTable).Columns.Count(i => i.Caption == Column.Caption) > 1) ? $"{Column.Category}. {res}" : res;
        }
    }
}
