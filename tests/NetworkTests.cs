/*
 * Runs the editor's Network requests against two local python3 servers. ServersFixture starts a
 * plain file server over a fresh temporary folder and a service script that writes into another.
 * It waits until each one accepts TCP connections, and kills both on Dispose. Through
 * IClassFixture, xUnit builds one fixture for all tests in NetworkTests. Tests either register a
 * request and block until its ResponseRecived callback fires, or call Network.Send and use its
 * return value. They then check the response and the .jsonl files the service writes.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using ZalmeTor.Source;

namespace ZalmeTor.Tests
{
    /// <summary>
    /// Starts the update server (python's file server over a folder with stubs/UpdateServer's
    /// version.txt and a zip made here) and the service stand-in, on the ports of tests/App.config.
    /// </summary>
    public sealed class ServersFixture : IDisposable
    {
        /// <summary>
        /// A GUID in each folder name keeps separate runs from sharing files.
        /// </summary>
        public readonly string UpdateFolder = Path.Combine(Path.GetTempPath(), "upd_srv_" + Guid.NewGuid().ToString("N"));
        public readonly string ServiceData = Path.Combine(Path.GetTempPath(), "svc_data_" + Guid.NewGuid().ToString("N"));
        readonly List<Process> servers = new List<Process>();

        public ServersFixture()
        {
            // Climbs from the test binaries' folder until a parent holds "stubs". The trailing '/'
            // is trimmed so GetDirectoryName drops a whole folder level.
            string stubs = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(stubs, "stubs"))) stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            stubs = Path.Combine(stubs, "stubs");
            Directory.CreateDirectory(UpdateFolder);
            File.Copy(Path.Combine(stubs, "UpdateServer", "version.txt"), Path.Combine(UpdateFolder, "version.txt"));
            // The port is taken from the configured update URL, and the server only listens on
            // 127.0.0.1.
            Start("-m http.server " + new Uri(Network.CA3D_UPDATE_URL).Port + " --bind 127.0.0.1 --directory \"" + UpdateFolder + "\"", new Uri(Network.CA3D_UPDATE_URL));
            Start("\"" + Path.Combine(stubs, "ServiceServer", "server.py") + "\" " + new Uri(Network.CA3D_SERVICE_URL).Port + " \"" + ServiceData + "\"", new Uri(Network.CA3D_SERVICE_URL));
        }

        void Start(string arguments, Uri address)
        {
            // The process is started directly, not through the shell, so that Kill in Dispose
            // reaches it.
            servers.Add(Process.Start(new ProcessStartInfo("python3", arguments) { UseShellExecute = false }));
            // Up to 100 tries 100 ms apart, about 10 seconds. The first connection that succeeds
            // means the server is listening, and the probe client is closed at once.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient(address.Host, address.Port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new InvalidOperationException("the server at " + address + " did not start");
        }

        public void Dispose()
        {
            // Each started process is killed, whether or not its test passed.
            foreach (Process server in servers) { server.Kill(); server.Dispose(); }
        }
    }

    public class NetworkTests : IClassFixture<ServersFixture>
    {
        readonly ServersFixture servers;
        public NetworkTests(ServersFixture servers) { this.servers = servers; }

        /// <summary>Runs the request as the editor does and waits for its callback.</summary>
        static NetworkRequest Run(NetworkRequest request)
        {
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The callback is set before registering, so an answer that arrives quickly is not
                // missed.
                request.ResponseRecived = r => done.Set();
                Network.RegisterRequest(request);
                // Waits at most 20 seconds. A request whose callback never fires fails the test.
                Assert.True(done.Wait(20000), "no answer");
            }
            return request;
        }

        [Fact]
        public void UpdateCheckReadsVersionTxtAndDownloadsTheZip()
        {
            // The zip is named after the version code expected from version.txt, 3300, with one
            // entry.
            using (ZipArchive zip = ZipFile.Open(Path.Combine(servers.UpdateFolder, "3300.zip"), ZipArchiveMode.Create))
                using (StreamWriter w = new StreamWriter(zip.CreateEntry("GalraNo.exe.config").Open())) w.Write("new");
            // As UpdateFrm asks for version.txt and then for <VersionCode>.zip.
            NetworkRequest request = Run(new NetworkRequest(null, Network.CA3D_UPDATE_URL + "version.txt", NetworkRequestType.ReadFile));
            // The file's text is a JSON list of UpdateInfo, and only its first entry is used.
            UpdateInfo info = JsonConvert.DeserializeObject<List<UpdateInfo>>(request.Response.ToString()).First();
            Assert.Equal(3300, info.VersionCode);
            string target = Path.Combine(servers.UpdateFolder, "UpdateFile.zip");
            // The zip is fetched with WebClient, not through NetworkRequest, by joining the URL,
            // the version code and ".zip".
            using (WebClient client = new WebClient())
                client.DownloadFile(new Uri(Network.CA3D_UPDATE_URL + info.VersionCode + ".zip"), target);
            using (ZipArchive zip = ZipFile.OpenRead(target))
                Assert.Equal("GalraNo.exe.config", zip.Entries.Single().FullName);
        }

        [Fact]
        public void AMissingFileGivesNoResponse()
        {
            // The callback still fires for a file the server lacks, otherwise Run would fail. The
            // expected Response is null.
            Assert.Null(Run(new NetworkRequest(null, Network.CA3D_UPDATE_URL + "missing.txt", NetworkRequestType.ReadFile)).Response);
        }

        [Fact]
        public void UserRegistrationAndFeedbackReachTheServiceAndComeBackOk()
        {
            UserInfo user = new UserInfo { Name = "Sara", Family = "Karimi", Country = "IR", Mobile = "0912", Email = "sara@example.com" };
            // As AccountCtrl and FeedbackCtrl build their requests.
            NetworkRequest registration = Run(new NetworkRequest(null, Network.CA3D_SERVICE_URL, Network.REGISTER_USER, user, null, NetworkRequestType.SendJson));
            NetworkRequest feedback = Run(new NetworkRequest(null, Network.CA3D_SERVICE_URL, Network.REGISTER_FEEDBACK, "Nice_editor", NetworkRequestType.SendString));
            Assert.Equal(HttpStatusCode.OK, ((RequestResponse)registration.Response).Code);
            Assert.Equal(HttpStatusCode.OK, ((RequestResponse)feedback.Response).Code);
            // The service appends each registration as a line in users.jsonl, so the e-mail must
            // appear there.
            Assert.Contains("sara@example.com", File.ReadAllText(Path.Combine(servers.ServiceData, "users.jsonl")));
            Assert.Contains("Nice_editor", File.ReadAllText(Path.Combine(servers.ServiceData, "feedback.jsonl")));
        }

        [Fact]
        public void AnEmptyFeedbackComesBackWithAnErrorStatus()
        {
            // An empty string must be rejected by the service with 400 Bad Request.
            NetworkRequest feedback = Run(new NetworkRequest(null, Network.CA3D_SERVICE_URL, Network.REGISTER_FEEDBACK, "", NetworkRequestType.SendString));
            Assert.Equal(HttpStatusCode.BadRequest, ((RequestResponse)feedback.Response).Code);
        }

        [Fact]
        public void ASystemRegistrationIsAnsweredWithTheAppIDItStored()
        {
            // As MainWindow.RegisterSystemInfo sends it, waiting for the answer.
            SystemData data = new SystemData { OSName = "Linux", ComputerName = "test", AppVersion = 3290 };
            // Send blocks and returns the response itself, so no callback or Run is needed.
            RequestResponse response = (RequestResponse)Network.Send(new NetworkRequest(null, Network.CA3D_SERVICE_URL, Network.REGISTER_SYSTEM, data));
            Assert.Equal(HttpStatusCode.OK, response.Code);
            Assert.False(string.IsNullOrEmpty(response.ID));
            // The returned ID must be the one written to systems.jsonl.
            Assert.Contains(response.ID, File.ReadAllText(Path.Combine(servers.ServiceData, "systems.jsonl")));
        }
    }
}
