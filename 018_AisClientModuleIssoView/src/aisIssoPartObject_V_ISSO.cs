/*
 * aisIssoPartObject_V_ISSO adds nothing to the I_ISSO part object: it only passes the form on to
 * it, so it gets the same grid setup, geo button handling and save hooks. resultClasses is a plain
 * holder of coefficients, a flag and a short value, with a parameterless constructor.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using AisModuleCore;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraBars;
using DevExpress.XtraVerticalGrid;
using AisIssoCore;
using AisConfig;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Реализация модуля интерфейса ИССО работ
    /// </summary>
    public class aisIssoPartObject_V_ISSO : aisIssoPartObject_I_ISSO
    {
        /// <summary>
        /// Инициализация работы
        /// </summary>
        /// <param name="form">Форма, на котой выполняется работа</param>
        public aisIssoPartObject_V_ISSO(aisIssoViewForm form)
            : base(form)
        {
        }
    }

    public class resultClasses
    {

        public double kAk { get; set; }
        public double kNk { get; set; }
        public double kEN { get; set; }
        public double kn { get; set; }
        public bool mn { get; set; }
        public short ac { get; set; }
		public double kg { get; set; }

        public resultClasses() { }
    }
}
