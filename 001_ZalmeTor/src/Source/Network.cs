using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeTor.Source
{
    /// <summary>
    /// Sends the editor's requests to the update server (plain files) and the service server.
    /// The two base addresses come from the appSettings of GalraNo.exe.config.
    /// </summary>
    public static class Network
    {
        public static string CA3D_UPDATE_URL = ConfigurationManager.AppSettings["UpdateServerUrl"];
        public static string CA3D_SERVICE_URL = ConfigurationManager.AppSettings["ServiceServerUrl"];
        public const string REGISTER_USER = "RegisterUser";
        public const string REGISTER_FEEDBACK = "RegisterFeedback";
        public const string REGISTER_SYSTEM = "RegisterSystem";
        public const string LAST_MESSAGE = "LastMessage";

        /// <summary>
        /// Runs the request off the calling thread and hands it back to its callback, on the
        /// caller's synchronization context when it has one (the UI thread), with Response set.
        /// </summary>
        public static void RegisterRequest(NetworkRequest request)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            Task.Run(() =>
            {
                request.Response = Send(request);
                if (context != null)
                    context.Post(state => request.ResponseRecived?.Invoke(request), null);
                else
                    request.ResponseRecived?.Invoke(request);
            });
        }

        /// <summary>
        /// Sends the request and waits for it: ReadFile gives the file's text (null when it can't be
        /// read); SendJson and SendString give a RequestResponse whose Code is the HTTP status
        /// (null when the server can't be reached).
        /// </summary>
        public static object Send(NetworkRequest request)
        {
            try
            {
                if (request.Type == NetworkRequestType.ReadFile)
                    using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                        return client.DownloadString(request.URL);
                RequestResponse body = new RequestResponse
                {
                    ID = request.ID,
                    MacAddress = SystemInfo.GetMacAddress(),
                    Name = request.Name,
                    Data = request.Type == NetworkRequestType.SendJson ? JsonConvert.SerializeObject(request.Object) : request.Data
                };
                HttpWebRequest web = (HttpWebRequest)WebRequest.Create(request.URL);
                web.Method = "POST";
                web.ContentType = "application/json";
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
                using (Stream stream = web.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
                HttpWebResponse answer;
                try
                {
                    answer = (HttpWebResponse)web.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    answer = (HttpWebResponse)ex.Response;
                }
                using (answer)
                using (StreamReader reader = new StreamReader(answer.GetResponseStream()))
                {
                    RequestResponse response = JsonConvert.DeserializeObject<RequestResponse>(reader.ReadToEnd()) ?? new RequestResponse();
                    response.Code = answer.StatusCode;
                    return response;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex, false);
                return null;
            }
        }
    }
}
