namespace AisClientModuleIssoView
{
    /// <summary>
    /// Объет дерева для класса: Характеристики габарита подвижного состава (I_GAL)
    /// </summary>
    public class aisIssoPartObject_I_GAL: aisIssoPartObjectSingleRow
    {
        AisClientModuleIssoView.ColumnsHider.aisColumnsHider clHider;

        //Конструктор
        public aisIssoPartObject_I_GAL(aisIssoViewForm form) : base(form)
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

            //датасеты в горизонтальный вид
            (rootGrid as ais7GridControl.ais7VGridControl).FlipEnabled = false;

            clHider = new ColumnsHider.aisColumnsHider(Object.NodeTable.Name, rootGrid as ais7GridControl.ais7VGridControl);
        }
    }
}
