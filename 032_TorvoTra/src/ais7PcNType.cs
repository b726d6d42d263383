using System;

namespace TorvoTra
{
    /// <summary>
    /// Тип нагрузки
    /// </summary>
	public enum ais7PcNType
	{
        /// <summary>
        /// Колёсная общего назначения
        /// </summary>
        [System.ComponentModel.Description("Колесная общего назначения")]
		Common = 10,
        /// <summary>
        /// Колёсная одиночная
        /// </summary>
        [System.ComponentModel.Description("Колесная одиночная")]
		Single = 20,
        /// <summary>
        /// Колёсная специальная (АБ)
        /// </summary>
        [System.ComponentModel.Description("Колесная специальная (АБ)")]
		AB = 30,
        /// <summary>
        /// Гусеничная
        /// </summary>
        [System.ComponentModel.Description("Гусеничная")]
        Track = 40,
        /// <summary>
        /// Класс А
        /// </summary>
        [System.ComponentModel.Description("Класс А")]
        AClass = 50,
        /// <summary>
        /// Распределенная (полосовая) нагрузка
        /// </summary>
        [System.ComponentModel.Description("Распределенная нагрузка")]
        ntLoadLRO = 60,
        /// <summary>
        /// Класс Н
        /// </summary>
        [System.ComponentModel.Description("Класс Н")]
        NClass = 1000,
	}
}
