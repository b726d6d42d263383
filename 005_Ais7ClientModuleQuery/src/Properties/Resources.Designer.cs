namespace Ais7ClientModuleQuery.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ais7ClientModuleQuery.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap _new {
            get {
                object obj = ResourceManager.GetObject("_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя BarSeriesLabelPosition_BottomInside.
        /// </summary>
        internal static string BarSeriesLabelPosition_BottomInside {
            get {
                return ResourceManager.GetString("BarSeriesLabelPosition_BottomInside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя BarSeriesLabelPosition_Center.
        /// </summary>
        internal static string BarSeriesLabelPosition_Center {
            get {
                return ResourceManager.GetString("BarSeriesLabelPosition_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя BarSeriesLabelPosition_Top.
        /// </summary>
        internal static string BarSeriesLabelPosition_Top {
            get {
                return ResourceManager.GetString("BarSeriesLabelPosition_Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя BarSeriesLabelPosition_TopInside.
        /// </summary>
        internal static string BarSeriesLabelPosition_TopInside {
            get {
                return ResourceManager.GetString("BarSeriesLabelPosition_TopInside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap chart {
            get {
                object obj = ResourceManager.GetObject("chart", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap clear_small {
            get {
                object obj = ResourceManager.GetObject("clear_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap copyTabeToClipboard {
            get {
                object obj = ResourceManager.GetObject("copyTabeToClipboard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_area {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_area", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_area3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_area3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_bar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_bar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_bar3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_bar3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_doughnut {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_doughnut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_doughnut3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_doughnut3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedarea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedarea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedarea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedarea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedbar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedbar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedbar3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedbar3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedline {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedline3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedline3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedsplinearea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedsplinearea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_fullstackedsplinearea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_fullstackedsplinearea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_line {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_line", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_line3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_line3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_manhattanbar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_manhattanbar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_pie {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_pie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_pie3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_pie3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_rangearea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_rangearea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_rangearea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_rangearea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_rangebar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_rangebar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_sidebysidefullstackedbar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_sidebysidefullstackedbar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_sidebysidefullstackedbar3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_sidebysidefullstackedbar3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_sidebysiderangebar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_sidebysiderangebar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_sidebysidestackedbar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_sidebysidestackedbar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_sidebysidestackedbar3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_sidebysidestackedbar3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_spline {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_spline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_spline3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_spline3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_splinearea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_splinearea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_splinearea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_splinearea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_splinefullstackedarea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_splinefullstackedarea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_splinefullstackedarea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_splinefullstackedarea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_splinestackedarea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_splinestackedarea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_splinestackedarea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_splinestackedarea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedarea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedarea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedarea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedarea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedbar {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedbar", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedbar3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedbar3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedline {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedline3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedline3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedsplinearea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedsplinearea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stackedsplinearea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stackedsplinearea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_steparea {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_steparea", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_steparea3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_steparea3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stepline {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stepline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_stepline3d {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_stepline3d", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap DevExpress_XtraCharts_Design_Wizard_Images_swiftplot {
            get {
                object obj = ResourceManager.GetObject("DevExpress_XtraCharts_Design_Wizard_Images_swiftplot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap distinct {
            get {
                object obj = ResourceManager.GetObject("distinct", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap distinct2 {
            get {
                object obj = ResourceManager.GetObject("distinct2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap distinct3 {
            get {
                object obj = ResourceManager.GetObject("distinct3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon, аналогичный (Значок).
        /// </summary>
        internal static System.Drawing.Icon execute {
            get {
                object obj = ResourceManager.GetObject("execute", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap executeWindow {
            get {
                object obj = ResourceManager.GetObject("executeWindow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromList {
            get {
                object obj = ResourceManager.GetObject("fromList", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromListBig {
            get {
                object obj = ResourceManager.GetObject("fromListBig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromPlan {
            get {
                object obj = ResourceManager.GetObject("fromPlan", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromPlanBig {
            get {
                object obj = ResourceManager.GetObject("fromPlanBig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromPlanCheck {
            get {
                object obj = ResourceManager.GetObject("fromPlanCheck", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromPlanCheckBig {
            get {
                object obj = ResourceManager.GetObject("fromPlanCheckBig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromTable {
            get {
                object obj = ResourceManager.GetObject("fromTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap fromTableBig {
            get {
                object obj = ResourceManager.GetObject("fromTableBig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgNull {
            get {
                object obj = ResourceManager.GetObject("imgNull", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgTable {
            get {
                object obj = ResourceManager.GetObject("imgTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap imgTableKey {
            get {
                object obj = ResourceManager.GetObject("imgTableKey", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Join_rows {
            get {
                object obj = ResourceManager.GetObject("Join_rows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentHorizontal_Center.
        /// </summary>
        internal static string LegendAlignmentHorizontal_Center {
            get {
                return ResourceManager.GetString("LegendAlignmentHorizontal_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentHorizontal_Left.
        /// </summary>
        internal static string LegendAlignmentHorizontal_Left {
            get {
                return ResourceManager.GetString("LegendAlignmentHorizontal_Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentHorizontal_LeftOutside.
        /// </summary>
        internal static string LegendAlignmentHorizontal_LeftOutside {
            get {
                return ResourceManager.GetString("LegendAlignmentHorizontal_LeftOutside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentHorizontal_Right.
        /// </summary>
        internal static string LegendAlignmentHorizontal_Right {
            get {
                return ResourceManager.GetString("LegendAlignmentHorizontal_Right", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentHorizontal_RightOutside.
        /// </summary>
        internal static string LegendAlignmentHorizontal_RightOutside {
            get {
                return ResourceManager.GetString("LegendAlignmentHorizontal_RightOutside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentVertical_Bottom.
        /// </summary>
        internal static string LegendAlignmentVertical_Bottom {
            get {
                return ResourceManager.GetString("LegendAlignmentVertical_Bottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentVertical_BottomOutside.
        /// </summary>
        internal static string LegendAlignmentVertical_BottomOutside {
            get {
                return ResourceManager.GetString("LegendAlignmentVertical_BottomOutside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentVertical_Center.
        /// </summary>
        internal static string LegendAlignmentVertical_Center {
            get {
                return ResourceManager.GetString("LegendAlignmentVertical_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentVertical_Top.
        /// </summary>
        internal static string LegendAlignmentVertical_Top {
            get {
                return ResourceManager.GetString("LegendAlignmentVertical_Top", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendAlignmentVertical_TopOutside.
        /// </summary>
        internal static string LegendAlignmentVertical_TopOutside {
            get {
                return ResourceManager.GetString("LegendAlignmentVertical_TopOutside", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendDirection_BottomToTop.
        /// </summary>
        internal static string LegendDirection_BottomToTop {
            get {
                return ResourceManager.GetString("LegendDirection_BottomToTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendDirection_LeftToRight.
        /// </summary>
        internal static string LegendDirection_LeftToRight {
            get {
                return ResourceManager.GetString("LegendDirection_LeftToRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendDirection_RightToLeft.
        /// </summary>
        internal static string LegendDirection_RightToLeft {
            get {
                return ResourceManager.GetString("LegendDirection_RightToLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя LegendDirection_TopToBottom.
        /// </summary>
        internal static string LegendDirection_TopToBottom {
            get {
                return ResourceManager.GetString("LegendDirection_TopToBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap none {
            get {
                object obj = ResourceManager.GetObject("none", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap noneBig {
            get {
                object obj = ResourceManager.GetObject("noneBig", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap open {
            get {
                object obj = ResourceManager.GetObject("open", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя PieExplodeMode_All.
        /// </summary>
        internal static string PieExplodeMode_All {
            get {
                return ResourceManager.GetString("PieExplodeMode_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя PieExplodeMode_MaxValue.
        /// </summary>
        internal static string PieExplodeMode_MaxValue {
            get {
                return ResourceManager.GetString("PieExplodeMode_MaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя PieExplodeMode_MinValue.
        /// </summary>
        internal static string PieExplodeMode_MinValue {
            get {
                return ResourceManager.GetString("PieExplodeMode_MinValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя PieExplodeMode_None.
        /// </summary>
        internal static string PieExplodeMode_None {
            get {
                return ResourceManager.GetString("PieExplodeMode_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя PieExplodeMode_Others.
        /// </summary>
        internal static string PieExplodeMode_Others {
            get {
                return ResourceManager.GetString("PieExplodeMode_Others", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя PieExplodeMode_UseFilters.
        /// </summary>
        internal static string PieExplodeMode_UseFilters {
            get {
                return ResourceManager.GetString("PieExplodeMode_UseFilters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя PieExplodeMode_UsePoints.
        /// </summary>
        internal static string PieExplodeMode_UsePoints {
            get {
                return ResourceManager.GetString("PieExplodeMode_UsePoints", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon, аналогичный (Значок).
        /// </summary>
        internal static System.Drawing.Icon query {
            get {
                object obj = ResourceManager.GetObject("query", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap queryImage {
            get {
                object obj = ResourceManager.GetObject("queryImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap queryImage_small {
            get {
                object obj = ResourceManager.GetObject("queryImage_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap save {
            get {
                object obj = ResourceManager.GetObject("save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap selectionAll {
            get {
                object obj = ResourceManager.GetObject("selectionAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap selectionInvert {
            get {
                object obj = ResourceManager.GetObject("selectionInvert", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon sql {
            get {
                object obj = ResourceManager.GetObject("sql", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap sqlExec {
            get {
                object obj = ResourceManager.GetObject("sqlExec", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя StringAlignment_Center.
        /// </summary>
        internal static string StringAlignment_Center {
            get {
                return ResourceManager.GetString("StringAlignment_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя StringAlignment_Far.
        /// </summary>
        internal static string StringAlignment_Far {
            get {
                return ResourceManager.GetString("StringAlignment_Far", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя StringAlignment_Near.
        /// </summary>
        internal static string StringAlignment_Near {
            get {
                return ResourceManager.GetString("StringAlignment_Near", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap swithWindows {
            get {
                object obj = ResourceManager.GetObject("swithWindows", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя TextOrientation_BottomToTop.
        /// </summary>
        internal static string TextOrientation_BottomToTop {
            get {
                return ResourceManager.GetString("TextOrientation_BottomToTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя TextOrientation_Horizontal.
        /// </summary>
        internal static string TextOrientation_Horizontal {
            get {
                return ResourceManager.GetString("TextOrientation_Horizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, имеющую имя TextOrientation_TopToBottom.
        /// </summary>
        internal static string TextOrientation_TopToBottom {
            get {
                return ResourceManager.GetString("TextOrientation_TopToBottom", resourceCulture);
            }
        }
    }
}
