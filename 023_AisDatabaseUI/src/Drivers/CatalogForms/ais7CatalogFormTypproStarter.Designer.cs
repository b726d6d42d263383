namespace AisDatabaseUI.Drivers.CatalogForms
{
    partial class ais7CatalogFormTypproStarter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Clean up any resources being used.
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
        private DevExpress.XtraEditors.SimpleButton buttonSimpleCatalog;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSimpleCatalog = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // buttonSimpleCatalog
            // 
            this.buttonSimpleCatalog.Location = new System.Drawing.Point(5, 5);
            this.buttonSimpleCatalog.Name = "buttonSimpleCatalog";
            this.buttonSimpleCatalog.Size = new System.Drawing.Size(391, 42);
            this.buttonSimpleCatalog.TabIndex = 0;
            this.buttonSimpleCatalog.Text = "Перечень типовых проектов";
            // 
            // ais7CatalogFormTypproStarter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(401, 196);
            this.Controls.Add(this.buttonSimpleCatalog);
            this.Name = "ais7CatalogFormTypproStarter";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Расширенный каталог типовых проектов";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
