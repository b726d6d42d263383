namespace AisDatabaseUI.Drivers.CatalogForms
{
    using System.Windows.Forms;
    using AisDatabaseCore;
    using AisModuleCore;
    using AisModuleCoreUI;
    using AisSysUtils;
    using System.Drawing;
    using System.ServiceModel;

    public partial class aisCatalogFormZnak : ais7ClientModuleForm, IaisCatalogForm
    {
        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ais7CatalogFormZnak
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(733, 373);
            this.Name = "ais7CatalogFormZnak";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Расширенный каталог дорожных знаков";
            this.ResumeLayout(false);

        }


    }
}
