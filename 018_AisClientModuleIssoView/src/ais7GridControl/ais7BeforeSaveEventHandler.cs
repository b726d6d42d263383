using DevExpress.XtraGrid.Views.Base;

namespace AisClientModuleIssoView.ais7GridControl
{
    //Родительский класс для определения метода обработки событий
    public delegate void ais7BeforeSaveEventHandler(object sender, ais7BeforeSaveEventArgs e);
}
