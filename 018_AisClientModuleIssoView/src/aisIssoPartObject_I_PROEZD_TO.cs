namespace AisClientModuleIssoView
{
    /// <summary>
    /// Объет дерева для класса: Расстояния между осями по колее совмещаемых подъездных путей (I_PROEZD_TO)
    /// </summary>
    public class aisIssoPartObject_I_PROEZD_TO: aisIssoPartObject
    {
        private AisClientModuleIssoView.ColumnsHider.aisColumnsHider clHider_L;

        //Конструктор
        public aisIssoPartObject_I_PROEZD_TO(aisIssoViewForm form) : base(form)
        {
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="CIsso">Уникальный ключ таблицы запросов</param>
        /// <param name="myObject">Объект дерева разделов</param>
        /// <param name="ribbon">Ribbon</param>
        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);

            clHider_L = new ColumnsHider.aisColumnsHider(Object.NodeTable.Name, GridList["I_PROEZD_TO"]);
        }
    }
}
