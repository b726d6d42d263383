namespace Ais7Object3dView.ClientModules {
    using AisConfig;
    using AisModuleCore;
    using AisSysUtils;

    using Tao.DevIl;
    using Tao.FreeGlut;

    /// <summary>
    /// Клиентский модуль объекта данных
    /// </summary>
    public class ais7Client3dObjects : aisClientModule {
        /// <summary>
        /// Конструктор клиентского модуля
        /// </summary>
        public ais7Client3dObjects() {
        }

        public override aisModuleInitResult Init() {
            Glut.glutInit();
            Il.ilInit();

            return base.Init();
        }
    }
}
