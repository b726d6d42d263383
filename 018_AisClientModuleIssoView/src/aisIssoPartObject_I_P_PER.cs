namespace AisClientModuleIssoView
{
    /// <summary>
    /// Объект дерева для класса: Запись с параметрами по ИИ (I_P_PER)
    /// </summary>
    public class aisIssoPartObject_I_P_PER: aisIssoPartObjectSingleRow
    {
        //Конструктор
        public aisIssoPartObject_I_P_PER(aisIssoViewForm form) : base(form)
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
        }
    }
}
