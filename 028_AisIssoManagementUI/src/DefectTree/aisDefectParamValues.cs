/*
 * Loads every defect parameter value, joined with its parameter and unit-dimension rows, into one
 * in-memory table when the list is constructed. Refresh then rebuilds the list from that cached
 * table for a single defect and group-construction pair, without querying again. FillInTree
 * renders the current list into two DevExpress trees, so it should follow Refresh. Each tree gets
 * a qualitative and a quantitative group node, and empty groups are hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using System.Data;
using AisIssoCore.DefectsTree;
using AisModuleCore;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace AisIssoManagementUI.DefectTree
{
    public static class aisDefectParamValuesEx
    {
        /// <summary>
        /// Column i of the node receives element i of Values2, so the column order of the tree must
        /// match the order of that array.
        /// </summary>
        public static void UpdateValues(this aisDefectParamValue pv, TreeListNode node)
        {
            var values = pv.Values2();
            for (int i = 0; i < values.Length; i++)
                node.SetValue(i, values[i]);
        }
    }

    public class aisDefectParamValues: List<aisDefectParamValue>
    {
        /// <summary>
        /// Filled once by the constructor and never reloaded, so database changes made after
        /// construction are not seen by Refresh.
        /// </summary>
        private DataTable sDefParamValue = null;
        public aisDefectParamValues()
        {
            sDefParamValue = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(@"select * from s_defparamvalue 
                left outer join s_defparam on s_defparam.c_defparam=s_defparamvalue.c_defparam 
                left outer join s_unit_dimension on s_unit_dimension.c_unit_dimen=s_defparamvalue.c_unit_dimen");
        }

        public void Refresh(int cDefect, int cGrConstr)
        {
            this.Clear();
            // Both keys are ints, so the filter text is just numbers, e.g. cDefect=5, cGrConstr=12
            // gives "c_defect=5 and c_gr_constr=12". Rows are sorted by unit dimension and then by
            // n, and FillInTree relies on that order when it groups quantitative rows.
            foreach (DataRow r in sDefParamValue.Select(string.Format("c_defect={0} and c_gr_constr={1}", cDefect, cGrConstr), "c_unit_dimen, n"))
                this.Add(aisDefectParamValue.FromSDefParamValue(r));
        }

        /// <summary>
        /// Walks the category path one name at a time, reusing a child whose column-0 text matches
        /// and appending one where none does, and returns the deepest node. A null or empty path
        /// returns pNode itself. For example, path ["A","B"] finds or creates A under pNode, then B
        /// under A, and returns B, so parameters with the same path share one branch.
        /// </summary>
        private TreeListNode locateCategoryNode(short categoryId, TreeListNode pNode)
        {
            var categoryList = aisDefectParamValue.CategoryItem.CatItems(categoryId);
            if (categoryList == null || categoryList.Count == 0)
                return pNode;
            var currentParent = pNode;
            foreach (var cName in categoryList)
            {
                var nodeCat = currentParent.Nodes.Cast<TreeListNode>().FirstOrDefault(i => i.GetDisplayText(0) == cName);
                if (nodeCat == null)
                    nodeCat = currentParent.TreeList.AppendNode(new object[] { cName }, currentParent);
                currentParent = nodeCat;
            }
            return currentParent;
        }

        public void FillInTree(TreeList infoTree, TreeList defTree)
        {
            infoTree.BeginUpdate();
            infoTree.Nodes.Clear();
            // Index 0 is the qualitative group and index 1 the quantitative group; the code below
            // addresses the groups by these indexes in both trees.
            infoTree.AppendNode(new object[] { "Качественные параметры" }, null);
            infoTree.AppendNode(new object[] { "Количественные параметры" }, null);

            defTree.Nodes.Clear();
            defTree.AppendNode(new object[] { "Качественные параметры" }, null);
            defTree.AppendNode(new object[] { "Количественные параметры" }, null);

            List<aisDefectParamValue> qualParams = new List<aisDefectParamValue>();
            // Holds the CDefParam of the last quantitative row that got a defTree node. Starting
            // at -1 makes the first quantitative row always add one. A run of consecutive rows
            // with the same CDefParam then yields a single node.
            int tempCDefParam = -1;
            foreach (aisDefectParamValue param in this)
                if (param.IsQual)
                {
                    infoTree.AppendNode(param.Values(), locateCategoryNode(param.Category, infoTree.Nodes[0]));
                    qualParams.Add(param);
                }
                else
                {
                    infoTree.AppendNode(param.Values(), infoTree.Nodes[1]);

                    if (tempCDefParam != param.CDefParam)
                    {
                        aisDefectParamValue defPram = aisDefectParamValue.FromValues(param);
                        TreeListNode newNode = defTree.AppendNode(defPram.Values2(), defTree.Nodes[1]);
                        // SetItemValue receives the whole list, and UpdateValues then rewrites the
                        // node's columns, so the node shows the values as they stand after that
                        // call.
                        defPram.SetItemValue(this);
                        defPram.UpdateValues(newNode);
                        tempCDefParam = param.CDefParam;
                    }
                }

            // defTree gets at most one qualitative entry. No qualitative rows add nothing, a
            // single row adds a node built from that row, and two or more add a NullValue
            // placeholder.
            switch (qualParams.Count)
            {
                case 0: break;
                case 1:
                    aisDefectParamValue defQual = aisDefectParamValue.FromOtherParam(qualParams[0]);
                    defTree.AppendNode(defQual.Values2(), defTree.Nodes[0]);
                    break;
                default:
                    aisDefectParamValue defQual1 = aisDefectParamValue.NullValue();
                    defTree.AppendNode(defQual1.Values2(), defTree.Nodes[0]);
                    break;
            }
            // A group node is shown and expanded only when it has children; an empty group stays
            // hidden and collapsed.
            infoTree.Nodes[0].Visible = infoTree.Nodes[0].Nodes.Count > 0;
            infoTree.Nodes[0].Expanded = infoTree.Nodes[0].Visible;
            infoTree.Nodes[1].Visible = infoTree.Nodes[1].Nodes.Count > 0;
            infoTree.Nodes[1].Expanded = infoTree.Nodes[1].Visible;

            defTree.Nodes[0].Visible = defTree.Nodes[0].Nodes.Count > 0;
            defTree.Nodes[0].Expanded = defTree.Nodes[0].Visible;
            defTree.Nodes[1].Visible = defTree.Nodes[1].Nodes.Count > 0;
            defTree.Nodes[1].Expanded = defTree.Nodes[1].Visible;

            infoTree.EndUpdate();
        }
    }    
}
