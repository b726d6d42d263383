/*
 * Builds the 3D panel's settings box, which holds a layer-visibility tree and a transparency track
 * bar. Moving the bar writes the panel's Blend, saves its configuration and repaints it.
 */
using System;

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
    class ais7OpenGlPanelSettings : Panel
    {
        private ais7OpenGlPanel glPanel;
        private TrackBarControl trackBlend = new TrackBarControl() { Dock = DockStyle.Bottom };


        /// <summary>
        /// создаёт экземпляр объекта  ais7OpenGlPanelSettings
        /// </summary>
        /// <param name="glPanel"></param>
        public ais7OpenGlPanelSettings(ais7OpenGlPanel glPanel)
        {
            this.glPanel = glPanel;
            double scale;
            using (var g = this.CreateGraphics())
                scale = (double)g.DpiX *1.04 / 100;
            Width = (int)(200 * scale);
            Height = (int)(220 * scale) + trackBlend.Height;
            MinimumSize = new System.Drawing.Size(this.Width, this.Height);

            Padding = new Padding(3);
            // The filling tree is added first because WinForms docks the last-added control first.
            // The top label, the bottom track bar and the caption just above the bar each take
            // their strip, and the tree fills the rest.
            Controls.Add(new ais7CheckedList(glPanel) { Dock = DockStyle.Fill });
            Controls.Add(new Label() { Text = "Прозрачность", Dock = DockStyle.Bottom });
            Controls.Add(trackBlend);
            Controls.Add(new Label() { Text = "Видимость слоев", Dock = DockStyle.Top });

            BorderStyle = BorderStyle.FixedSingle;
            BackColor = System.Drawing.SystemColors.Menu;

            // The bar runs opposite to Blend: a Blend of 1.0 sets the value 0 and a Blend of 0.5
            // sets 5.
            trackBlend.Value = 10 - (int)Math.Truncate(glPanel.Blend * 10);
            trackBlend.Properties.TickStyle = System.Windows.Forms.TickStyle.Both;
            trackBlend.Properties.TickFrequency = 2;
            this.trackBlend.ValueChanged += (sender, e) =>
            {
                // This is the inverse mapping, so a bar value of 2 gives a Blend of 0.8.
                glPanel.Blend = (float)(10 - trackBlend.Value) / 10f;
                glPanel.SaveConfig();
                glPanel.Invalidate();
            };

        }
    }
}
