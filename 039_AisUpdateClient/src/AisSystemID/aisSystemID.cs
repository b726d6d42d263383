using System.IO;
using System.Linq;
using AisLog;
using AisModuleCore;

namespace AisSystemID
{
  /// <summary>
  /// Ключ системы программы: читается из файла ключа (aisSystemKeyId)
  /// </summary>
  public class aisSystemID : aisModule, IaisSystemId
  {
    public long GetKey() => new aisSystemKeyId().KeyId;
  }

  /// <summary>
  /// Ключ системы из файла syskey*.dat, который выдает изготовитель. Ключ в файле закрыт средствами изготовителя,
  /// которых здесь нет: файл ключа не дает (KeyId = 0), проверка ключа остается в силе.
  /// </summary>
  public class aisSystemKeyId
  {
    protected virtual string getFile() => Directory.GetFiles(aisAppCoordinator.AppDir, "syskey*.dat").FirstOrDefault();

    /// <summary>
    /// Номер ключа, 0 - ключа нет
    /// </summary>
    public long KeyId
    {
      get
      {
        string file = getFile();
        if (file != null)
          aisLogger.Write("Ключ системы в файле " + Path.GetFileName(file) + " не может быть проверен", aisLogItemType.Warning);
        return 0;
      }
    }
  }
}
