/*
 * Sends a typed value as JSON in an HTTP POST to a fixed address and returns the typed value read
 * back from the JSON reply. Each call wraps the input, together with the stored username and
 * password, in a request envelope and expects the reply to be an envelope whose value field holds
 * the result. Credentials are set once through a constructor and cannot be changed from outside.
 */
using Newtonsoft.Json;
using AisModuleCore;
using System;
using System.IO;
using System.Net;

namespace AisSysUtils
{
    public class aisWebRequest<Tin, Tout>
    {
        public string path { get; protected set; }
        public string username { get; protected set; }
        public string password { get; protected set; }
        /// <summary>
        /// Without credentials, uname and upass are serialized as null in every request.
        /// </summary>
        public aisWebRequest(string path)
        {
            this.path = path;
        }
        public aisWebRequest(string path, string uName, string uPass)
        {
            this.path = path;
            username = uName; 
            password = uPass;  
        }
        public Tout Call(Tin value)
        {
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(path);
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            string strRequest;
            // Disposing the writer flushes and closes the request stream, which has to happen
            // before GetResponse is called.
            using (var rs = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                strRequest = JsonConvert.SerializeObject(new request<Tin>() { uname = this.username, upass = this.password, value = value });
                rs.Write(strRequest);
            }
            HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            string strResponce; responce<Tout> result; Tout value_out;

            switch (httpResponse.StatusCode)
            {
                case HttpStatusCode.OK:
                    using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                    {
                        // Any read or parse failure, including a null reply body that makes
                        // result.value throw, is replaced by the same generic exception, so the
                        // original error is lost.
                        try
                        {
                            strResponce = streamReader.ReadToEnd();
                            result = JsonConvert.DeserializeObject<responce<Tout>>(strResponce);
                            value_out = result.value;
                            break;
                        }
                        catch
                        {
                            throw new Exception("Ошибка запроса");
                        }
                    }
                // Forbidden gets its own message, and every other non-OK status falls to default;
                // both close the response before throwing.
                case HttpStatusCode.Forbidden:
                    httpResponse.Close();
                    throw new Exception("Доступ запрещен");
                default:
                    httpResponse.Close();
                    throw new Exception("Ошибка запроса");
            }

            return value_out;
        }

        /// <summary>
        /// With Newtonsoft's default settings these property names become the JSON field names the
        /// server receives.
        /// </summary>
        public class request<T>
        {
            public string uname { get; set; }
            public string upass { get; set; }
            public T value { get; set; }
        }
        public class responce<T>
        {
            public T value { get; set; }
        }
    }
}
