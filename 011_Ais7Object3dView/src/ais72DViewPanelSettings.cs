/*
 * Hosts the 2D layer-visibility tree in a bordered panel under a caption label.
 */
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using Ais7UI.ClientInterface;

using AisModuleCore;

namespace Ais7Object3dView
{
    /// <summary>
    /// панель управления объектами ais7OpenGlPanel
    /// </summary>
    class ais72DViewPanelSettings : Panel
    {
        private ais72DViewPanel glPanel;

        /// <summary>
        /// создаёт экземпляр объекта  ais7OpenGlPanelSettings
        /// </summary>
        /// <param name="glPanel"></param>
        public ais72DViewPanelSettings(ais72DViewPanel glPanel)
        {
            this.glPanel = glPanel;
            Width = 200;
            Height = 220;
            // The minimum size equals the initial 200 by 220, so the panel cannot shrink below it.
            MinimumSize = new System.Drawing.Size(this.Width, this.Height);

            Padding = new Padding(3);
            // The filling tree is added before the top-docked label because WinForms docks the
            // last-added control first. The label takes its strip and the tree fills the rest.
            Controls.Add(new ais7CheckedList2D(glPanel) { Dock = DockStyle.Fill });
            Controls.Add(new Label() { Text = "Видимость слоев", Dock = DockStyle.Top });

            BorderStyle = BorderStyle.FixedSingle;
            BackColor = System.Drawing.SystemColors.Menu;
        }
    }
}
