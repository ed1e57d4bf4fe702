/*
 * Data classes for a request response and a description of the host system. SystemData keeps most
 * fields as strings, with AppVersion as an int.
 */
using Newtonsoft.Json;
using System.Net;

namespace ZalmeTor.Source

{
    public class RequestResponse
    {
        public string ID { get; set; }

        public string MacAddress { get; set; }

        public string Name { get; set; }

        public string Data { get; set; }

        public string Response { get; set; }

        public int ResponseCode { get; set; }

        /// <summary>
        /// Excluded from JSON, so only the integer ResponseCode is sent or read.
        /// </summary>
        [JsonIgnore]
        public HttpStatusCode Code { get; set; }
    }

    public class SystemData
    {
        public string ProcessorID { get; set; }

        public string ComputerName { get; set; }

        public string MacAddress { get; set; }

        public string OSName { get; set; }

        public string OSVersion { get; set; }

        public string NetFramework { get; set; }

        public string Memory { get; set; }

        public string CpuInfo { get; set; }

        public string GraphicCardsInfo { get; set; }

        public int AppVersion { get; set; }
    }
}
