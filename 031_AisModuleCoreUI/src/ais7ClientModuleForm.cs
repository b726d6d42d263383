/*
 * A base MDI child form for modules that restores its saved size when loaded and saves it when
 * closed, keyed by the module and form type names. It opens help pages on F1 or a help request. It
 * keeps its own list of closing handlers and runs them all from one base FormClosing handler, so
 * FormIsClosing is true only when no handler cancelled. Both constructors attach the same closing,
 * closed and help handlers. Only the parameterless constructor also attaches the F1 KeyUp handler.
 * Size is read in OnLoad and written in FormClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Ribbon;

using AisConfig;
using AisModuleCore;
using AisLog;

namespace AisModuleCoreUI
{
    public class ais7ClientModuleForm : DevExpress.XtraEditors.XtraForm
    {
        public aisModule Module { get; protected set; }

        /// <summary>
        /// Handlers added through this class's FormClosing event are stored here in the order they
        /// were subscribed, and the base FormClosing handler calls them in that order.
        /// </summary>
        private ArrayList closingList = new ArrayList();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Subscribing here does not attach to the base Form event; the handler goes into
        /// closingList and is called from the wrapper in the constructor.
        /// </summary>
        public event FormClosingEventHandler FormClosing
        {
            add { closingList.Add(value); }
            remove { closingList.Remove(value); }
        }

        public bool FormIsClosing { get; protected set; }

        public ais7ClientModuleForm()
        {
            InitializeComponent();
            FormIsClosing = false;
            
            KeyUp += (object sender, KeyEventArgs e) =>
            {
                if (e.KeyCode == Keys.F1)
                    aisUICoordinator.Instance.RunHelp(this);
            };

            // Runs every stored handler with the same event args and ORs Cancel after each one. If
            // an earlier handler sets Cancel to true and a later one resets it to false, result
            // stays true, so the close is still cancelled and FormIsClosing stays false.
            base.FormClosing += (object sender, FormClosingEventArgs e) =>
            {
                Boolean result = e.Cancel;
                foreach (FormClosingEventHandler p in closingList)
                {
                    p(this, e);
                    result |= e.Cancel;
                }
                FormIsClosing = !result;
                e.Cancel = result;
            };

            // Saving on FormClosed means the size is written only after every closing handler has
            // let the close go ahead.
            FormClosed += (object sender, FormClosedEventArgs e) =>
            {
                SaveConfig();
            };
            this.HelpRequested += ais7ClientModuleForm_HelpRequested;

        }

        private void ais7ClientModuleForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Dots in HelpAddress become underscores in the page name, so "MyModule.MyForm" opens
            // "MyModule_MyForm.htm" on the portal host.
            Process.Start($"http://{aisAppCoordinator.Instance.PortalAddress}/Help/index.html?{HelpAddress.Replace('.','_')}.htm");
        }

        /// <summary>
        /// Module is assigned before InitializeComponent so that ConfigAddress already includes the
        /// module name when OnLoad reads the config.
        /// </summary>
        public ais7ClientModuleForm(aisModule module)
        {
            Module = module;

            InitializeComponent();

            FormIsClosing = false;

            base.FormClosing += (object sender, FormClosingEventArgs e) =>
            {
                Boolean result = e.Cancel;
                foreach (FormClosingEventHandler p in closingList)
                {
                    p(this, e);
                    result |= e.Cancel;
                }
                FormIsClosing = !result;
                e.Cancel = result;
            };

            FormClosed += (object sender, FormClosedEventArgs e) =>
            {
                SaveConfig();
            };

            this.HelpRequested += (object sender, HelpEventArgs hlpevent) =>
                {
                    Process.Start(String.Format("http://{0}/Help/index.html?{1}.htm", aisAppCoordinator.Instance.PortalAddress, HelpAddress.Replace('.', '_')));
                };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The config is not read in the designer, which has no user settings to load.
            if (!DesignMode)
                LoadConfig();

        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        protected override bool SupportAdvancedTitlePainting { get => false; }
        /// <summary>
        /// Applies a stored size only to sizable border styles. A stored value of -1 leaves that
        /// dimension unchanged. For centred start positions the form moves by half the growth to
        /// stay centred; for example, stored height 600 against current 400 gives dh 200, so Y
        /// moves up by 100. Nothing is applied when the section is missing or is not an
        /// aisFormConfig.
        /// </summary>
        protected virtual void LoadConfig()
        {
            string address = ConfigAddress;
            aisFormConfig formConfig = aisConfig.GetUserSection(address) as aisFormConfig;

            if (formConfig != null)
            {
                if ((this.FormBorderStyle != FormBorderStyle.FixedToolWindow) &&
                    (this.FormBorderStyle != FormBorderStyle.FixedDialog) &&
                    (this.FormBorderStyle != FormBorderStyle.FixedSingle))
                {
                    if (formConfig.FormHeight != -1)
                    {
                        int dh = formConfig.FormHeight - this.Height;
                        this.Height = formConfig.FormHeight;
                        if ((this.StartPosition == FormStartPosition.CenterParent) || 
                            (this.StartPosition == FormStartPosition.CenterScreen))
                            this.Location = new Point(this.Location.X, this.Location.Y - dh / 2);
                    }
                    if (formConfig.FormWidth != -1)
                    {
                        int dw = formConfig.FormWidth - this.Width;
                        this.Width = formConfig.FormWidth;
                        if ((this.StartPosition == FormStartPosition.CenterParent) ||
                            (this.StartPosition == FormStartPosition.CenterScreen))
                            this.Location = new Point(this.Location.X - dw / 2, this.Location.Y);
                    }
                }
            }
        }

        protected virtual void SaveConfig()
        {
            string address = ConfigAddress;
            // Maximized or minimized sizes are not stored, so the next load restores the last
            // normal size.
            if (this.WindowState == FormWindowState.Normal)
            {
                aisFormConfig formConfig = new aisFormConfig();
                /*
                 * Размер формы сохраняем даже для диалоговых окон, т.к. по-хорошему диалоговым такие окна
                 * быть не должны, они должны быть списками, которые могут висеть и после открытия
                 * редактора...
                 */
                formConfig.FormHeight = this.Height;
                formConfig.FormWidth = this.Width;
                try
                {
                    aisConfig.SetUserSection(address, formConfig);
                }
                catch (Exception ex)
                {
                    // A failed save is only logged and does not block the form from closing.
                    aisLogger.Write(ex);
                }
            }
        }

        /// <summary>
        /// Joins the last dot-separated segment of the module's type name and of the form's type
        /// name. For example, module "A.B.MyModule" with form "X.Y.MyForm" gives "MyModule.MyForm".
        /// Without a module the key is just "MyForm".
        /// </summary>
        protected virtual String ConfigAddress 
        { 
            get
            {
                String Path = "";
                if (Module != null)
                    Path = Module.GetType().ToString().Split('.')[Module.GetType().ToString().Split('.').Length - 1] + ".";

                return Path + this.GetType().ToString().Split('.')[this.GetType().ToString().Split('.').Length - 1]; } 
        }

        /// <summary>
        /// Defaults to the config key; subclasses can override it to point at a different help
        /// page.
        /// </summary>
        public virtual string HelpAddress { get { return ConfigAddress; } }


        /// <summary>
        /// Освобождение используемых ресурсов.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ais7ClientModuleForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(520, 228);
            this.Name = "ais7ClientModuleForm";
            this.ShowInTaskbar = false;
            this.Text = "ModuleFormBase";
            this.ResumeLayout(false);
        }
    }
}
