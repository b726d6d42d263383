namespace AisClientModuleIssoView
{
    /// <summary>
    /// Объект дерева для класса: Уровень установившегося режима (движения) поезда по участку перегона (I_PE_M)
    /// </summary>
    public class aisIssoPartObject_I_PE_M: aisIssoPartObjectSingleRow
    {
        //Конструктор
        public aisIssoPartObject_I_PE_M(aisIssoViewForm form) : base(form)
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
