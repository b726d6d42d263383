namespace AisClientModuleIssoView.Plugins
{
	/// <summary>
	/// Плагин, отвечающий за определение редактируемых колонок
	/// </summary>
	public interface IaisIssoEditPlugin
    {
		string EditableParams();
	}
}
