using AisLog;
using AisModuleCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace AisSysUtils
{
    /// <summary>
    /// Клиент REST API: адрес {baseAddress}{controllerName}/{action}, аргументы GET - в строке запроса,
    /// тело POST и ответы - JSON
    /// </summary>
    public abstract class aisBaseApiClient
    {
        protected const int defaultTimeOut = 30000;

        // время, до которого обращения к адресу не выполняются после ошибки (см. lockInterval)
        static readonly Dictionary<string, DateTime> lockedUntil = new Dictionary<string, DateTime>();

        protected abstract string controllerName { get; }

        /// <summary>
        /// По умолчанию - api портала (ключ конфигурации Portal)
        /// </summary>
        protected virtual string baseAddress
        {
            get
            {
                string portal = aisAppCoordinator.Instance?.PortalAddress ?? "";
                return (portal.Contains("://") ? portal : "http://" + portal).TrimEnd('/') + "/api/";
            }
        }

        /// <summary>
        /// Таймаут запроса, мс
        /// </summary>
        protected virtual int timeout => defaultTimeOut;

        /// <summary>
        /// false - ошибки запросов пишутся в лог (исключение передается вызывающему в любом случае)
        /// </summary>
        protected virtual bool silent => true;

        /// <summary>
        /// После ошибки запросы к тому же адресу отклоняются сразу в течение этого интервала
        /// </summary>
        protected virtual TimeSpan lockInterval => TimeSpan.Zero;

        protected T Get<T>(string action, object args) => JsonConvert.DeserializeObject<T>(send("GET", action + query(args), null));

        protected void Get(string action, object args) => send("GET", action + query(args), null);

        protected Task<T> GetAsync<T>(string action, object args) => Task.Run(() => Get<T>(action, args));

        protected TOut Post<TIn, TOut>(string action, TIn value) => JsonConvert.DeserializeObject<TOut>(send("POST", action, JsonConvert.SerializeObject(value)));

        protected void Post(string action, object value) => send("POST", action, JsonConvert.SerializeObject(value));

        static string query(object args)
        {
            if (args == null) return "";
            var pairs = args.GetType().GetProperties()
                .Select(p => new { p.Name, Value = p.GetValue(args, null) })
                .Where(p => p.Value != null)
                .Select(p => p.Name + "=" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            return "?" + string.Join("&", pairs);
        }

        string send(string method, string action, string body)
        {
            string address = baseAddress + controllerName + "/";
            lock (lockedUntil)
                if (lockedUntil.TryGetValue(address, out DateTime until) && until > DateTime.Now)
                    throw new WebException($"Адрес {address} недоступен до {until:T}");
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(address + action);
                request.Method = method;
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                if (body != null)
                {
                    request.ContentType = "application/json";
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    using (var rs = request.GetRequestStream())
                        rs.Write(data, 0, data.Length);
                }
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                if (lockInterval > TimeSpan.Zero)
                    lock (lockedUntil)
                        lockedUntil[address] = DateTime.Now + lockInterval;
                if (!silent)
                    aisLogger.Write($"Ошибка запроса {method} {address}{action}: {ex.Message}", aisLogItemType.Error);
                throw;
            }
        }
    }

    /// <summary>
    /// Ответ веб-сервиса: результат, значение и сообщение об ошибке
    /// </summary>
    public class WebResponse<T>
    {
        public WebRespResult Result { get; set; }
        public T Value { get; set; }
        public string Message { get; set; }
    }

    public enum WebRespResult
    {
        OK,
        Error
    }

    /// <summary>
    /// Один аргумент запроса GET
    /// </summary>
    public class aisGetArg<T>
    {
        public T value { get; }
        public aisGetArg(T value) { this.value = value; }
    }

    /// <summary>
    /// Два аргумента запроса GET
    /// </summary>
    public class aisGetArgs<T1, T2>
    {
        public T1 value1 { get; }
        public T2 value2 { get; }
        public aisGetArgs(T1 value1, T2 value2) { this.value1 = value1; this.value2 = value2; }
    }
}
