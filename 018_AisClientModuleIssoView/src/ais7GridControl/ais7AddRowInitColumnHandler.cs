namespace AisClientModuleIssoView.ais7GridControl
{
    //Делегат для определения методов
    public delegate void ais7AddRowInitColumnHandler(object sender, ais7AddRowInitColumnArgs e);
}
