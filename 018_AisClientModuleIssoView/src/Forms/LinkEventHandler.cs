namespace AisClientModuleIssoView.Forms
{
	/// <summary>
	/// Обработчик события при переносе файлов
	/// </summary>
	public delegate void LinkEventHandler(object sender, LinkEventArgs e);
}
