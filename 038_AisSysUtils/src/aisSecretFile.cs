using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AisSysUtils
{
    /// <summary>
    /// Файл данных, закрытый от чтения и правки в текстовом редакторе.
    /// Формат: 16 байт IV, затем JSON объекта в UTF-8, зашифрованный AES-256-CBC ключом приложения.
    /// Защищает только от случайного чтения, ключ - в самой сборке.
    /// </summary>
    public class aisSecretFile
    {
        static readonly byte[] key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("AisSysUtils.aisSecretFile"));

        public void SaveFile(object value, string fileName)
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            using (var aes = Aes.Create())
            using (var fs = File.Create(fileName))
            {
                aes.Key = key;
                fs.Write(aes.IV, 0, aes.IV.Length);
                using (var cs = new CryptoStream(fs, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    cs.Write(data, 0, data.Length);
            }
        }

        public T LoadFile<T>(string fileName)
        {
            using (var aes = Aes.Create())
            using (var fs = File.OpenRead(fileName))
            {
                byte[] iv = new byte[16];
                if (fs.Read(iv, 0, iv.Length) != iv.Length) throw new InvalidDataException(fileName);
                aes.Key = key;
                aes.IV = iv;
                using (var cs = new CryptoStream(fs, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(cs, Encoding.UTF8))
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }
    }
}
