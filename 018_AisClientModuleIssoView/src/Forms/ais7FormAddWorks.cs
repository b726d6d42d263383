/*
 * Builds a checkable two-level tree of maintenance works for one structure and returns the codes
 * of the checked works. Names come from S_REM, and any work whose code already appears in
 * I_REM_PLAN for the structure is left out. An item with a nonzero CRem2 becomes a group with two
 * children; other items become single checked root nodes. BeforeCheckNode keeps a group's two
 * children mutually exclusive unless their Tag allows both. FillWorks must run before the form is
 * shown; GetWorks reads column 1 of checked nodes, and the OK handler uses it before closing.
 */
using AisDatabaseCore;
using AisModuleCore;
using AisModuleCoreUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using static Ais7Price.ais7RemPlanEnumerator;

namespace AisClientModuleIssoView.Forms
{
  public partial class ais7FormAddWorks : ais7ClientModuleForm
  {
    public ais7FormAddWorks()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Returns false when no node was added, for example when every item's code is already planned.
    /// </summary>
    public bool FillWorks(RemItem[] items, int CIsso)
    {
      DataTable dt = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("Select N_REM, SN_UNIT_DIME, C_REM, IND_VALUE from S_REM left outer join S_UNIT_DIMENSION on (S_UNIT_DIMENSION.C_UNIT_DIMEN = S_REM.IND_UNIT)");
      DataTable dt2 = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select C_REM from I_REM_PLAN where C_ISSO = " + CIsso);

      foreach (var n in items)
      {
        // A group is skipped whole if either of its two codes is already in the plan.
        if (n.CRem2 != 0)
        {
          // группа
          if (dt2.Select("C_REM = " + n.CRem2).Count() > 0 || dt2.Select("C_REM = " + n.CRem1).Count() > 0)
          {
            // Уже добавили -> пропустить группу
            continue;
          }

          // Each code must exist in S_REM; an empty Select result makes the [0] index throw.
          var rw = dt.Select("C_REM  = " + n.CRem2)[0];
          string NRem = n.Caption;
          // The parent row keeps CRem1 in column 1, but GetWorks reads only its children.
          TreeListNode group = treeListWorks.AppendNode(new object[] { NRem.Trim(), n.CRem1 }, null);

          TreeListNode item = treeListWorks.AppendNode(new object[] { rw["N_REM"], n.CRem2 }, group);
          item.Checked = false;
          // This Tag makes BeforeCheckNode allow the toggle without touching the sibling, so both
          // works can be chosen.
          if (n.AllowBoth) item.Tag = CheckState.Checked;

          rw = dt.Select("C_REM  = " + n.CRem1)[0];
          item = treeListWorks.AppendNode(new object[] { rw["N_REM"], n.CRem1 }, group);
          // The pair starts with the CRem2 child unchecked and the CRem1 child checked, so exactly
          // one is selected.
          item.Checked = true;
          if (n.AllowBoth) item.Tag = CheckState.Checked;
        }
        else
        {
          var rw = dt.Select("C_REM  = " + n.CRem1)[0];

          if (dt2.Select("C_REM = " + n.CRem1).Count() == 0)
          {
            TreeListNode item = treeListWorks.AppendNode(new object[] { rw["N_REM"], n.CRem1 }, null);
            item.Checked = true;
          }
        }
      }
      treeListWorks.ExpandAll();
      return treeListWorks.Nodes.Count > 0 ;
    }

    public List<int> GetWorks()
    {
      List<int> res = new List<int>();
      // Root nodes with children are groups whose children are collected; leaf roots are collected
      // themselves.
      foreach (TreeListNode nd in treeListWorks.Nodes)
      {
        if (nd.HasChildren)
        {
          foreach (TreeListNode snd in nd.Nodes)
          {
            if (snd.Checked)
              res.Add(Convert.ToInt32(snd.GetValue(1)));
          }
        }
        else
        {
          if (nd.Checked)
            res.Add(Convert.ToInt32(nd.GetValue(1)));
        }
      }
      return res;
    }
    private void treeListWorks_CustomDrawNodeCheckBox(object sender, DevExpress.XtraTreeList.CustomDrawNodeCheckBoxEventArgs e)
    {
      if (e.Node.HasChildren)
      {        
        // For group rows the checkbox is replaced by tree lines: a horizontal line across the cell
        // and, when expanded, a vertical line down toward the children, so no checkbox is drawn.
        int pnLineX = e.Bounds.Left + treeListWorks.ViewInfo.RC.LevelWidth / 2;
        int pnLineY = e.Bounds.Top + e.Bounds.Height / 2;
        int pnLineLen = e.Bounds.Height / 2 + 1;
        Rectangle plus = new Rectangle(e.Bounds.Left, pnLineY, e.Bounds.Width, 1);
        Rectangle childs = new Rectangle(pnLineX, pnLineY, 1, pnLineLen);
        if (treeListWorks.ViewInfo.RC.TreeLineBrush != null)
        {
          e.Graphics.FillRectangle(treeListWorks.ViewInfo.RC.TreeLineBrush, plus);
          if (e.Node.Expanded)
            e.Graphics.FillRectangle(treeListWorks.ViewInfo.RC.TreeLineBrush, childs);
        } 
        e.Handled = true;
      }
    }

    private void treeListWorks_BeforeCheckNode(object sender, DevExpress.XtraTreeList.CheckNodeEventArgs e)
    {
      if (e.Node.Tag != null && (CheckState)e.Node.Tag == CheckState.Checked)
      {
        e.CanCheck = true;
        return;
      }
      // Checked still holds the state before the click. Checking an unchecked child sets its
      // sibling to false. For example, clicking the first (CRem2) child unchecks the CRem1 child
      // through NextNode. Unchecking changes nothing, so a group can end with none selected.
      if (e.Node.ParentNode != null && !e.Node.Checked)
      {
        if (e.Node.NextNode != null)
        {
          e.Node.NextNode.Checked = e.Node.Checked;
        }
        else
        {
          e.Node.PrevNode.Checked = e.Node.Checked;
        }
      }
    }

    private void simpleButtonCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      Close();
    }

    private void simpleButtonOk_Click(object sender, EventArgs e)
    {
      // With nothing checked the dialog stays open; only Yes on the count prompt sets
      // DialogResult.OK.
      int iCount = GetWorks().Count;
      if (iCount == 0)
      {
        MessageBox.Show("Не выбрано ни одной работы. Новых записей добавлено не будет", this.Text);
        return;
      }

      if (MessageBox.Show($"В группу сведений \"Планирование нормативных работ\" будет добавлено {iCount} работ. Продолжить?", this.Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
        return;
      this.DialogResult = DialogResult.OK;
      Close();
    }
  }
}
