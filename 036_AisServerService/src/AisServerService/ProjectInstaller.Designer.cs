using System.ServiceProcess;

namespace AisServerService {
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer {
        
        private ServiceProcessInstaller aisServiceProcessInstaller;
        
        private ServiceInstaller aisServiceInstaller;
        
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        public ProjectInstaller() {
            InitializeComponent();
        }
        
        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if ((this.components != null)) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent() {
            this.aisServiceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.aisServiceInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // aisServiceProcessInstaller
            // 
            this.aisServiceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.aisServiceProcessInstaller.Password = null;
            this.aisServiceProcessInstaller.Username = null;
            // 
            // aisServiceInstaller
            // 
            this.aisServiceInstaller.Description = "АИС ИССО-Н сервер 8.0";
            this.aisServiceInstaller.DisplayName = "АИС ИССО-Н сервер 8.0";
            this.aisServiceInstaller.ServiceName = "AbdmServer";
            this.aisServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.aisServiceProcessInstaller,
            this.aisServiceInstaller});

        }

        #endregion
    }
}
