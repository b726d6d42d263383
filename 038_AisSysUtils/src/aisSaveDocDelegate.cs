using System.Data;

namespace AisSysUtils
{
    /// <summary>
    /// Сохранение данных документа, открытого из строки таблицы (вызывается редактором документа)
    /// </summary>
    public delegate void aisSaveDocDelegate(DataRow row, byte[] data);
}
