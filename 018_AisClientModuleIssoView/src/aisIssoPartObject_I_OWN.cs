using System;
using AisClientModuleIssoView;
using AisClientModuleIssoView.ColumnsHider;
using AisIssoCore.IssoTree;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraVerticalGrid;
using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Часть карточки. Таблица связанная с исследованием непосредственно, в области открывающейся с нижней стороны.
    /// Отношения может быть как двухуровневое (родительская к дочерней) так и трехуровневое (дочерняя к родительской или ее дочерней)
    /// </summary>
    public class aisIssoPartObject_I_OWN : aisIssoPartObject
    {
        protected ColumnsHider.aisColumnsHider clHider;

        public aisIssoPartObject_I_OWN(aisIssoViewForm form)
            : base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            clHider = new ColumnsHider.aisColumnsHider(Object.NodeTable.Name,rootGrid as ais7GridControl.ais7VGridControl);

        }
    }
}
