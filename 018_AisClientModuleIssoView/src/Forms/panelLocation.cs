namespace AisClientModuleIssoView.Forms
{
	/// <summary>
	/// Расположение панели
	/// </summary>
	internal enum panelLocation
	{
		Left = 0,
		Right = 1
	}
}
