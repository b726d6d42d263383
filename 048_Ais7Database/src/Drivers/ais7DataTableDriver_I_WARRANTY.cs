namespace Ais7Database.Drivers
{
    //Гарантии единичные
    //Сводная
    //Сводные собственные и агент
    public class ais7DataTableDriver_I_WARRANTY : ais7DataTableDriver
    {
        public override string SecondaryKeyName
        {
            get { return "N_WARRANTY"; }
        }

    }
}
