namespace AisClientModuleIssoView.Forms
{
	//Событие передачи объекта выбора объекта в справочнике
	internal delegate void SelectedEventHandler(object sender, SelectItemsArgs args);
}
