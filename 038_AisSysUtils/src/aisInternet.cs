using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using AisLog;

namespace AisSysUtils
{
    /// <summary>
    /// Обращения к службам Интернета
    /// </summary>
    public static class aisInternet
    {
        /// <summary>
        /// Точное время от службы времени (протокол daytime, RFC 867, ответ в формате NIST: "JJJJJ YY-MM-DD HH:MM:SS ...");
        /// адрес службы - ключ конфигурации NistTimeServer ("узел[:порт]", порт по умолчанию 13).
        /// Если адрес не задан или служба недоступна - время локальных часов.
        /// </summary>
        public static DateTime GetNistTime()
        {
            string server = AisConfig.aisConfig.keyValue("NistTimeServer");
            if (String.IsNullOrEmpty(server))
                return DateTime.Now;
            try
            {
                string[] address = server.Split(':');
                using (var client = new TcpClient())
                {
                    if (!client.ConnectAsync(address[0], address.Length > 1 ? int.Parse(address[1]) : 13).Wait(3000))
                        throw new TimeoutException("Служба времени " + server + " не отвечает");
                    client.ReceiveTimeout = 3000;
                    string answer = new StreamReader(client.GetStream()).ReadToEnd().Trim();
                    string[] parts = answer.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    return DateTime.ParseExact(parts[1] + " " + parts[2], "yy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture,
                        DateTimeStyles.AssumeUniversal).ToLocalTime();
                }
            }
            catch (Exception ex)
            {
                aisLogger.Write("Время от службы " + server + " не получено (" + ex.Message + "), взято время локальных часов", aisLogItemType.Warning);
                return DateTime.Now;
            }
        }
    }
}
