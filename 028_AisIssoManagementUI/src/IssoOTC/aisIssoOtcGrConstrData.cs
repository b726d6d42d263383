/*
 * Shows per-construction data as a flat, read-only DevExpress tree list with a wide name column
 * and four narrow, centred value columns. The constructor builds the columns and fixes their
 * order, widths and move and sort options, and LoadData then replaces every row with the records
 * returned by the given object.
 */
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using Ais7UI.ClientInterface;
using AisIssoCore.IssoOTC;
using DevExpress.XtraTreeList.Nodes;

namespace AisIssoManagementUI.IssoOTC
{
    public class aisIssoOtcGrConstrData : TreeList
    {
        public aisIssoOtcGrConstrData(bool clKVisible)
        {
            ais7ClientInterfaceControls.UpdateTreeListView(this);

            var constr = Columns.Add();
            constr.Caption = "Конструкция/группа конструкций";
            constr.Width = 350;

            var br = Columns.Add();
            br.Caption = "Вбр/Вбэ";
            br.Width = 80;
            br.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;

            var dr = Columns.Add();
            dr.Caption = "Вдр/Вдэ";
            dr.Width = 80;
            dr.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;

            var rr = Columns.Add();
            rr.Caption = "Врр/Врэ";
            rr.Width = 80;
            rr.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;

            var kr = Columns.Add();
            kr.Caption = "Кдр/Кдэ";
            kr.Width = 80;
            kr.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;

            // The four value columns are left out of automatic width adjustment, so they keep
            // their 80-pixel width.
            br.OptionsColumn.FixedWidth = true;
            dr.OptionsColumn.FixedWidth = true;
            rr.OptionsColumn.FixedWidth = true;
            kr.OptionsColumn.FixedWidth = true;

            constr.OptionsColumn.AllowMove = false;
            br.OptionsColumn.AllowMove = false;
            dr.OptionsColumn.AllowMove = false;
            rr.OptionsColumn.AllowMove = false;
            kr.OptionsColumn.AllowMove = false;

            // Rows cannot be edited, and with no indicator column and no root lines the tree looks
            // like a plain grid.
            OptionsBehavior.Editable = false;
            OptionsView.ShowIndicator = false;
            OptionsView.ShowRoot = false;
            constr.VisibleIndex = 1;
            br.VisibleIndex = 2;
            dr.VisibleIndex = 3;
            rr.VisibleIndex = 4;
            // A visible index of -1 hides the last value column when clKVisible is false, but its
            // cells are still filled, because LoadData places values by column position, not by
            // visible position.
            kr.VisibleIndex = clKVisible ? 5 : -1;
            br.OptionsColumn.AllowSort = false;
            dr.OptionsColumn.AllowSort = false;
            rr.OptionsColumn.AllowSort = false;
            kr.OptionsColumn.AllowSort = false;
        }

        /// <summary>
        /// The refill is wrapped in BeginUpdate/EndUpdate so the control redraws once. Each record
        /// becomes a top-level node whose five values follow the column creation order: name, B, D,
        /// R, K. An empty result leaves the list empty.
        /// </summary>
        internal void LoadData(aisIssoOtcBase otc)
        {
            BeginUpdate();
            Nodes.Clear();
            var res = otc.GetConstrData();
            foreach (var r in res)
                AppendNode(new object[] {r.name, r.B, r.D, r.R, r.K }, null);
            EndUpdate();
        }
    }
}
