namespace AisClientModuleIssoView
{
    /// <summary>
    /// Объект дерева для класса: Запись по классу: Характеристики быка (I_OPORA)
    /// </summary>
    public class aisIssoPartObject_I_OPORA : aisIssoPartObject
    {
        protected AisClientModuleIssoView.ColumnsHider.aisColumnsHider clHider;

        public override string HelpAddress
        {
            get
            {
                return ".I_OPORA";
            }
        }

        //Конструктор
        public aisIssoPartObject_I_OPORA(aisIssoViewForm form) : base(form)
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

            clHider = new ColumnsHider.aisColumnsHider(Object.NodeTable.Name, rootGrid as ais7GridControl.ais7VGridControl);
        }
    }
}
