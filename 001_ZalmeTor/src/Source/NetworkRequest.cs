/*
 * Describes one network operation: a URL, a request type, an optional payload and a callback. The
 * callback takes the request itself, so a handler can read Response and the other fields from one
 * object. The three constructors default to the types ReadFile, SendString and SendJson; fields a
 * constructor does not take stay null, and none of them sets Response.
 */
using System;

namespace ZalmeTor.Source
{
    public class NetworkRequest
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string URL { get; set; }
        public string Data { get; set; }
        public object Object { get; set; }
        public object Response { get; set; }
        public NetworkRequestType Type { get; set; }

        public delegate void ResponseCallback(NetworkRequest request);

        public ResponseCallback ResponseRecived;

        public NetworkRequest(ResponseCallback callback, string url, NetworkRequestType type = NetworkRequestType.ReadFile)
        {
            URL = url;
            Type = type;
            ResponseRecived = callback;
        }
        public NetworkRequest(ResponseCallback callback, string url, string name, string data, NetworkRequestType type = NetworkRequestType.SendString)
        {
            URL = url;
            Type = type;
            Name = name;
            Data = data;
            ResponseRecived = callback;
        }
        public NetworkRequest(ResponseCallback callback, string url, string name, object obj, string id = null, NetworkRequestType type = NetworkRequestType.SendJson)
        {
            ID = id;
            URL = url;
            Type = type;
            Name = name;
            Object = obj;
            ResponseRecived = callback;
        }
    }
}
