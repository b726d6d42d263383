/*
 * Builds an in-memory tree of construction groups from s_gr_constr when the module starts and
 * answers lookups by group code. Start creates every node first, then links parents in a second
 * pass, hanging groups with no or unknown parent under a synthetic root. The defect directory is
 * read on the first use of Defects, which also fills each group's defectList from s_def4constr.
 * Node methods walk up ParentNode to find a group's construction node, then build names and query
 * instances and visibility from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AisDatabaseCore;
using AisModuleCore;

namespace AisIssoCore.DefectsTree
{
    /// <summary>
    /// Дерево групп конструкций (S_GR_CONSTR по PARENT_GROUP), модуль клиента
    /// </summary>
    public class aisIssoDefectsTree : aisClientModule
    {
        /// <summary>
        /// Synthetic root with code -1, Level 0 and no parent. It is not stored in nodes, so
        /// LocateNode(-1) returns null.
        /// </summary>
        public aisIssoDefectsTreeNode RootNode { get; protected set; }

        private Dictionary<int, aisIssoDefectsTreeNode> nodes = new Dictionary<int, aisIssoDefectsTreeNode>();

        /// <summary>
        /// Resolved from the coordinator on every access.
        /// </summary>
        internal static IaisDatabase db { get { return aisAppCoordinator.Instance.GetModule<IaisDatabase>(); } }

        /// <summary>
        /// One integer parameter named c_isso, shared by the instance and visibility queries.
        /// </summary>
        internal static aisDbParam[] CIssoParam(int cIsso) => new[] { new aisDbParam { PName = "c_isso", PType = aisDbDataType.db_integer, PValue = cIsso } };

        /// <summary>
        /// Связь дефектов с группами конструкций
        /// </summary>
        public static DataTable SDef4Constr { get { return db.GetTable("S_DEF4CONSTR"); } }

        public override bool Start(aisModuleParams mParams)
        {
            base.Start(mParams);
            RootNode = new aisIssoDefectsTreeNode(-1, "", aisIssoDefectsTreeNodeType.Type0, true, false, null);
            // Ordering by code does not guarantee that a parent comes before its child, hence the
            // separate linking pass. An empty item_type becomes Type1, empty life and is_constr
            // become false, and an empty n_gr_constr leaves TableName null.
            var rows = db.ExecSQLReader("select c_gr_constr, parent_group, n_gr_constr, text, item_type, life, is_constr from s_gr_constr order by c_gr_constr").Rows.Cast<DataRow>().ToList();
            foreach (DataRow r in rows)
                nodes[Convert.ToInt32(r["c_gr_constr"])] = new aisIssoDefectsTreeNode(Convert.ToInt32(r["c_gr_constr"]), r["text"].ToString(),
                    r["item_type"] == DBNull.Value ? aisIssoDefectsTreeNodeType.Type1 : (aisIssoDefectsTreeNodeType)Convert.ToInt32(r["item_type"]),
                    r["life"] != DBNull.Value && Convert.ToBoolean(r["life"]), r["is_constr"] != DBNull.Value && Convert.ToBoolean(r["is_constr"]),
                    r["n_gr_constr"] == DBNull.Value ? null : r["n_gr_constr"].ToString());
            foreach (DataRow r in rows)
            {
                aisIssoDefectsTreeNode parent;
                // Groups with no parent, or with a parent code absent from the rows, become
                // top-level groups with Level 1.
                if (r["parent_group"] == DBNull.Value || !nodes.TryGetValue(Convert.ToInt32(r["parent_group"]), out parent))
                    parent = RootNode;
                nodes[Convert.ToInt32(r["c_gr_constr"])].SetParent(parent);
            }
            return true;
        }

        /// <summary>
        /// Null until Defects is first read. After that the cached directory is never reloaded.
        /// </summary>
        Dictionary<int, aisDefectItem> defects;

        /// <summary>
        /// Дефекты справочника S_DEFECT; каждый занесён в списки DefectList групп, с которыми связан в S_DEF4CONSTR
        /// </summary>
        Dictionary<int, aisDefectItem> Defects
        {
            get
            {
                if (defects != null) return defects;
                defects = new Dictionary<int, aisDefectItem>();
                foreach (DataRow r in db.ExecSQLReader("select c_defect, n_defect, w_def, lock_expert from s_defect").Rows)
                    defects[Convert.ToInt32(r["c_defect"])] = new aisDefectItem(Convert.ToInt32(r["c_defect"]), Convert.ToString(r["n_defect"]),
                        Convert.ToString(r["w_def"]), r["lock_expert"] != DBNull.Value && Convert.ToBoolean(r["lock_expert"]));
                // Each link adds a fresh copy of the defect with Parent set to the group. A defect
                // linked to two groups therefore appears twice with different parents, while the
                // dictionary entry keeps Parent null. Links naming an unknown group or defect are
                // skipped.
                foreach (DataRow r in db.ExecSQLReader("select c_defect, c_gr_constr from s_def4constr").Rows)
                {
                    aisIssoDefectsTreeNode node;
                    aisDefectItem item;
                    if (nodes.TryGetValue(Convert.ToInt32(r["c_gr_constr"]), out node) && defects.TryGetValue(Convert.ToInt32(r["c_defect"]), out item))
                        node.defectList.Add(new aisDefectItem(item.cDefect, item.nDefect, item.wDef, item.LockExpert) { Parent = node });
                }
                return defects;
            }
        }

        /// <summary>
        /// Дефект справочника по коду (null - нет такого)
        /// </summary>
        public aisDefectItem LocateDefect(int cDefect)
        {
            aisDefectItem item;
            // Returns the dictionary instance, whose Parent is null, and not a copy from a group's
            // list.
            return Defects.TryGetValue(cDefect, out item) ? item : null;
        }

        public aisIssoDefectsTreeNode LocateNode(int cGrConstr)
        {
            aisIssoDefectsTreeNode n;
            // Null for any code that Start did not load.
            return nodes.TryGetValue(cGrConstr, out n) ? n : null;
        }

        public int GetConstrMainId(int cGrConstr)
        {
            // Expects the code of a loaded group.
            return LocateNode(cGrConstr).GetConstrMainId;
        }

        public string GetConstrFullName(int cGrConstr, int nConstr)
        {
            return LocateNode(cGrConstr).GetConstrFullName();
        }

        public string GetConstrMainName(int cGrConstr, int nConstr)
        {
            // Expects the code of a loaded group. nConstr supplies the instance number shown in
            // the name.
            return LocateNode(cGrConstr).GetConstrMainName(nConstr);
        }
    }

    /// <summary>
    /// Дефект справочника S_DEFECT
    /// </summary>
    public class aisDefectItem
    {
        public int cDefect { get; }
        public string nDefect { get; }
        /// <summary>Дополняющие параметры (шаблон дополнительной информации)</summary>
        public string wDef { get; }
        /// <summary>Категории дефекта назначает только эксперт</summary>
        public bool LockExpert { get; }
        /// <summary>Группа конструкций, в списке которой стоит дефект</summary>
        public aisIssoDefectsTreeNode Parent { get; internal set; }

        /// <summary>
        /// Parent stays null here. The tree sets it only on the copies it places in group lists.
        /// </summary>
        public aisDefectItem(int cDefect, string nDefect, string wDef, bool lockExpert)
        {
            this.cDefect = cDefect;
            this.nDefect = nDefect;
            this.wDef = wDef;
            LockExpert = lockExpert;
        }

        public override string ToString() { return nDefect; }
    }

    /// <summary>
    /// Экземпляр конструкции в сооружении (номер в таблице группы)
    /// </summary>
    public class aisConstrItem
    {
        public short ItemId { get; }
        public string Name { get; }

        public aisConstrItem(int itemId, string name)
        {
            // The int is narrowed to short, so in an unchecked context 70000 would wrap to 4464.
            ItemId = (short)itemId;
            Name = name;
        }

        public override string ToString() { return Name; }
    }

    /// <summary>
    /// Узел дерева групп конструкций
    /// </summary>
    public class aisIssoDefectsTreeNode
    {
        public enum VisibleMode
        {
            /// <summary>группы, допустимые для типа сооружения</summary>
            forResult,
            /// <summary>только группы, конструкции которых есть в сооружении</summary>
            forResultOnly
        }

        public int CGrConstr { get; }
        public string NGrConstr { get; }
        /// <summary>Таблица (представление) группы из N_GR_CONSTR</summary>
        public string TableName { get; }
        public aisIssoDefectsTreeNodeType ItemType { get; }
        public bool Life { get; }
        public bool IsConstr { get; }
        public aisIssoDefectsTreeNode ParentNode { get; private set; }
        /// <summary>
        /// Filled by SetParent during Start, in the order of group codes.
        /// </summary>
        public List<aisIssoDefectsTreeNode> ChildrenNodes { get; } = new List<aisIssoDefectsTreeNode>();
        /// <summary>Дефекты, характерные для группы (заполняет дерево при первом обращении к дефектам)</summary>
        internal List<aisDefectItem> defectList = new List<aisDefectItem>();
        /// <summary>
        /// LocateDefect(0) is called only for its side effect of loading Defects, which fills
        /// defectList. If the tree module is not registered, the call is skipped and the list is
        /// returned as it is.
        /// </summary>
        public List<aisDefectItem> DefectList { get { aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>()?.LocateDefect(0); return defectList; } }

        internal aisIssoDefectsTreeNode(int cGrConstr, string name, aisIssoDefectsTreeNodeType itemType, bool life, bool isConstr, string tableName)
        {
            CGrConstr = cGrConstr;
            NGrConstr = name;
            ItemType = itemType;
            Life = life;
            IsConstr = isConstr;
            TableName = tableName;
        }

        /// <summary>
        /// Does not detach the node from a previous parent. Start calls it once per node.
        /// </summary>
        internal void SetParent(aisIssoDefectsTreeNode parent)
        {
            ParentNode = parent;
            parent.ChildrenNodes.Add(this);
        }

        /// <summary>Глубина в дереве; группы верхнего уровня - 1</summary>
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }

        /// <summary>Дефект группы можно записать на сооружение в целом: группа верхнего уровня</summary>
        public bool ForAllIssoAvailable { get { return ParentNode != null && ParentNode.ParentNode == null; } }

        /// <summary>Место среди соседних групп в дереве (-1: по порядку кодов)</summary>
        public int OrderInTree { get; internal set; } = -1;

        /// <summary>
        /// Конструкция, к которой относится группа: ближайшая вверх с признаком IS_CONSTR, иначе группа верхнего уровня
        /// </summary>
        public aisIssoDefectsTreeNode GetConstrNode()
        {
            // Scans upward from this node, stopping before the root, for the nearest IsConstr
            // group; failing that, it climbs to the top-level ancestor. Example: with root, A, B
            // (IsConstr), C from parent to child, C gives B. If no group is flagged, C gives A.
            // The root itself returns the root.
            for (var n = this; n != null && n.Level > 0; n = n.ParentNode)
                if (n.IsConstr) return n;
            var top = this;
            while (top.Level > 1) top = top.ParentNode;
            return top;
        }

        public int GetConstrMainId { get { return GetConstrNode().CGrConstr; } }

        /// <summary>Дефекты группы относятся к отдельным экземплярам конструкции</summary>
        public bool IsForConstr { get { return GetConstrNode().IsConstr; } }

        /// <summary>
        /// Наименование группы с путем от конструкции
        /// </summary>
        public string GetConstrFullName()
        {
            var constr = GetConstrNode();
            var names = new List<string>();
            // Collects names from this node up to, but not including, the construction node, with
            // the top name first. Example: D under C under construction B gives "C. D". For B
            // itself the list is empty, so B's own name is returned.
            for (var n = this; n != null && n != constr && n.Level > 0; n = n.ParentNode)
                names.Insert(0, n.NGrConstr);
            return names.Count == 0 ? constr.NGrConstr : string.Join(". ", names);
        }

        /// <summary>
        /// Наименование конструкции с номером экземпляра
        /// </summary>
        public string GetConstrMainName(int nConstr)
        {
            var constr = GetConstrNode();
            // Example: nConstr 3 gives the name followed by " №3". A value of 0 or less gives the
            // bare name.
            return nConstr > 0 ? string.Format("{0} №{1}", constr.NGrConstr, nConstr) : constr.NGrConstr;
        }

        /// <summary>
        /// Экземпляры конструкции в сооружении: номера N_xxx из таблицы I_xxx группы
        /// </summary>
        public aisConstrItem[] ConstrList(int cIsso)
        {
            var constr = GetConstrNode();
            // Only a flagged construction node with a TableName has instances; otherwise the array
            // is empty.
            if (!constr.IsConstr || string.IsNullOrEmpty(constr.TableName))
                return new aisConstrItem[] { };
            // The first character of TableName is replaced, so a name "Xabc" gives table "iabc"
            // and key column "nabc".
            string table = "i" + constr.TableName.Substring(1), key = "n" + constr.TableName.Substring(1);
            // Numbers arrive sorted, and each becomes an item named by GetConstrMainName, so
            // number 0 yields the bare construction name.
            return aisIssoDefectsTree.db.ExecSQLReader(string.Format("select {0} from {1} where c_isso = @c_isso order by {0}", key, table), aisIssoDefectsTree.CIssoParam(cIsso)).Rows
                .Cast<DataRow>().Select(r => new aisConstrItem(Convert.ToInt32(r[0]), constr.GetConstrMainName(Convert.ToInt32(r[0])))).ToArray();
        }

        /// <summary>
        /// Группа допустима для сооружения (связь S_CNCT с группой сооружения), в режиме forResultOnly - и есть конструкции группы
        /// </summary>
        public bool Visible(int cIsso, VisibleMode mode)
        {
            // The root is always visible. Every other node is judged by its top-level ancestor.
            if (Level == 0) return true;
            var top = this;
            while (top.Level > 1) top = top.ParentNode;
            // True when s_cnct has a row with c_nmd1 set to the group of this c_isso's type, found
            // through i_isso and s_typisso, and c_nmd2 set to the top-level group.
            bool ret = aisIssoDefectsTree.db.ExecSQLReader(
                "select 1 from s_cnct where c_nmd2 = @c_nmd2 and c_nmd1 = (select s_typisso.c_gr_constr from i_isso inner join s_typisso on s_typisso.c_typisso = i_isso.c_typisso where c_isso = @c_isso)",
                aisIssoDefectsTree.CIssoParam(cIsso).Append(new aisDbParam { PName = "c_nmd2", PType = aisDbDataType.db_integer, PValue = top.CGrConstr })).Rows.Count > 0;
            // forResultOnly also requires at least one instance, but only when the construction
            // node is flagged. This check costs a second query.
            if (ret && mode == VisibleMode.forResultOnly && GetConstrNode().IsConstr)
                ret = ConstrList(cIsso).Length > 0;
            return ret;
        }

        public override string ToString() { return NGrConstr; }
    }
}
