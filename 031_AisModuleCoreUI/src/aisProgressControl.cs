/*
 * A hidden panel overlay that shows a caption and progress text over its parent control, with an
 * optional cancel button. Show sets the text template, resets the counter and the cancel flag,
 * centres the panel in its parent, brings it to the front and pumps messages. SetProgress and
 * IncProgress rewrite the description from the current count. Callers poll Terminated, which the
 * cancel button sets.
 */
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraWaitForm;

namespace AisModuleCoreUI
{
    public class aisProgressControl : Panel
    {
        private TableLayoutPanel tableLayoutPanel1;
        private ProgressPanel progressPanel1;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        /// <summary>
        /// -1 means no known total: the description then shows the raw count instead of a
        /// percentage.
        /// </summary>
        private int maxValue;
        private string text;

        private int cProgress = 0;
        /// <summary>
        /// With maxValue 200 and cProgress 50, this gives 100.0 / 200 * 50 = 25, formatted as "25".
        /// With maxValue -1 it shows "50".
        /// </summary>
        private string printProgress { get => maxValue == -1 ? cProgress.ToString() : (100 * 1.0 / maxValue * cProgress).ToString("F0"); }

        public void SetProgress(int value)
        {
            this.cProgress = value;
            // The text passed to Show is used as a format string with the progress value as
            // argument {0}.
            progressPanel1.Description = string.Format(text, printProgress);
        }

        public void IncProgress(int step) { this.SetProgress(cProgress + step); }

        public bool Terminated { get; protected set; }

        /// <summary>
        /// Parent must already be set, as the constructor does; the panel is centred in it. For
        /// example, an 800x600 parent and a 544x132 panel give Location (128, 234).
        /// </summary>
        public void Show(string caption, string text, bool canCancel, int maxValue = -1)
        {
            this.maxValue = maxValue;
            this.text = text;
            progressPanel1.Caption = caption;
            this.SetProgress(0);
            buttonCancel.Enabled = buttonCancel.Visible = canCancel;
            // Resets a cancel left over from a previous showing, so Terminated reflects only this
            // run.
            Terminated = false;
            Location = new Point((Parent.Width - Width) / 2, (Parent.Height - Height) / 2);
            base.Show();
            BringToFront();
            // Processes pending window messages so the panel is painted, and a cancel click can be
            // handled, while the caller keeps working on the UI thread.
            Application.DoEvents();
            
        }

        public aisProgressControl(Control parent)
        {
            // Hidden before it is attached to the parent so that it appears only when Show is
            // called.
            Visible = false;
            Parent = parent;
            this.BorderStyle = BorderStyle.FixedSingle;
            tableLayoutPanel1 = new TableLayoutPanel();
            progressPanel1 = new ProgressPanel();
            buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 220F));
            this.tableLayoutPanel1.Controls.Add(this.progressPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new Padding(10, 14, 10, 14);
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 43F));
            this.tableLayoutPanel1.Size = new Size(544, 132);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // progressPanel1
            // 
            this.progressPanel1.Appearance.BackColor = Color.Transparent;
            this.progressPanel1.Appearance.Options.UseBackColor = true;
            this.progressPanel1.AppearanceCaption.Font = new Font("Microsoft Sans Serif", 12F);
            this.progressPanel1.AppearanceCaption.Options.UseFont = true;
            this.progressPanel1.AppearanceDescription.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.progressPanel1.AppearanceDescription.Options.UseFont = true;
            this.progressPanel1.CaptionToDescriptionDistance = 5;
            this.progressPanel1.Dock = DockStyle.Fill;
            this.progressPanel1.ImageHorzOffset = 20;
            this.progressPanel1.Location = new Point(10, 17);
            this.progressPanel1.Margin = new Padding(0, 3, 0, 3);
            this.progressPanel1.Name = "progressPanel1";
            this.progressPanel1.Size = new Size(524, 63);
            this.progressPanel1.TabIndex = 0;
            this.progressPanel1.Text = "progressPanel1";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(424, 93);
            this.buttonCancel.Margin = new Padding(3, 10, 3, 3);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Padding = new Padding(0, 10, 0, 0);
            this.buttonCancel.Size = new Size(107, 28);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Отмена";
            //
            // aisProgressControl
            //
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(544, 132);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.MinimumSize = new Size(246, 0);
            this.Name = "aisWaitFormInt";
            tableLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

            // Padding and AutoHeight are set after the layout pass above, so they override the
            // designer sizes.
            this.progressPanel1.Padding = new Padding(10, 50, 10, 50);
            this.progressPanel1.AutoHeight = true;
            // Disables the button so that further clicks are ignored and raises the flag that
            // callers poll; the panel itself stays visible.
            this.buttonCancel.Click += (ss, ee) => { 
                buttonCancel.Enabled = false;
                Terminated = true;
                
            };
        }

    }
}
