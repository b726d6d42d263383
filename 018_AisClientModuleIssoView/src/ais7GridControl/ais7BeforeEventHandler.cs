namespace AisClientModuleIssoView.ais7GridControl
{
    //Родительский класс для определения метода обработки событий
    public delegate void ais7BeforeEventHandler(object sender, ais7BeforeEventArgs e);
}
