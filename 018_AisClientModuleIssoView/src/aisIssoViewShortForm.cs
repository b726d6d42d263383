/*
 * Shows a read-only HTML summary of one structure in a WebBrowser. Init takes the summary layout
 * from the file named in the user settings when that file exists, and otherwise uses
 * aisSViewConfig.Default(). It then writes the generated HTML into a blank browser document. Any
 * failure is written to the console, and the form stays open with whatever the browser shows.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using AisModuleCore;
using Ais7UserConfig;
using AisShortIssoView;

namespace AisClientModuleIssoView
{
    internal class aisIssoViewShortForm : aisIssoViewFormBase
    {
        private BarButtonItem toStandard;
        private WebBrowser browser = new WebBrowser() { Dock = DockStyle.Fill };
        private System.ComponentModel.IContainer components = null;

        public aisIssoViewShortForm(aisModule module) : base(module)
        {
            string title = Text;
            InitializeComponent();
            Text = title;
            panelMain.Controls.Add(browser);
        }

        internal override void Init()
        {
            base.Init();

            //Получаем путь к файлу настроек краткого представления
            ais7UserSettings settings = aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings;
            string configPath = (string)settings[ais7UserSettings.Param.IssoViewFileName];
            // An empty path or a missing file both lead to the default configuration.
            aisSViewConfig config = !string.IsNullOrEmpty(configPath) && File.Exists(configPath) ? aisSViewConfig.FromFile(configPath) : aisSViewConfig.Default();

            try
            {
                aisIssoShortView shortView = new aisIssoShortView(cIsso, config);
                // Loading about:blank gives the browser a document, which is then reopened and
                // filled with the generated HTML instead of being loaded from a file.
                browser.Navigate("about:blank");
                browser.Document?.OpenNew(false);
                browser.Document.Write(shortView.Html());
                browser.Refresh();
            }
            catch (Exception ex)
            {
                // The error is only written to the console; the code below still focuses the
                // browser and enables the title.
                Console.WriteLine(ex.Message);
            }

            browser.Focus();
            labelIssoInfo.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(12F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1219, 584);
            Name = "aisIssoViewShortForm";
            this.Text = "aisIssoViewShortForm";
            ResumeLayout(false);
        }
    }
}
