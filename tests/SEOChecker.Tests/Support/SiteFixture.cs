using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace SEOChecker.Tests.Support
{
    /// <summary>
    /// The example site, started with example/start on a free port from a copy of example/ and a
    /// fresh database, for the tests of the jobs that answer over HTTP.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        public static readonly string RepositoryRoot = FindRoot();

        public SiteFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            SiteDirectory = Path.Combine(Path.GetTempPath(), "seochecker-example-" + Port);
            Run("cp", $"-a \"{Path.Combine(RepositoryRoot, "example")}\" \"{SiteDirectory}\"");
            StartOutput = Run(Path.Combine(RepositoryRoot, "example", "start"), $"--fresh {Port} \"{SiteDirectory}\"");
        }

        public int Port { get; }
        public string SiteDirectory { get; }
        public string StartOutput { get; }
        public Uri BaseUrl => new Uri($"http://localhost:{Port}/");

        /// <summary>Sends a request as a browser would, without following redirects; a user name signs in to the back office.</summary>
        public HttpResponseMessage Send(HttpMethod method, string path, string user = null, HttpContent content = null, string cookie = null, string host = null)
        {
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false }) { Timeout = TimeSpan.FromMinutes(3) })
            {
                var request = new HttpRequestMessage(method, new Uri(BaseUrl, path)) { Content = content };
                if (user != null || cookie != null)
                    request.Headers.Add("Cookie", user != null ? "UMB_UCONTEXT=" + user : cookie);
                if (host != null)
                    request.Headers.Host = host;
                var response = client.SendAsync(request).Result;
                response.Content.LoadIntoBufferAsync().Wait();
                return response;
            }
        }

        public HttpResponseMessage Get(string path, string user = null) => Send(HttpMethod.Get, path, user);

        /// <summary>How often the site's application has started (its log says so each time).</summary>
        public int Starts => File.ReadAllLines(Path.Combine(SiteDirectory, "App_Data", "Logs", "UmbracoTraceLog.txt")).Count(l => l.Contains("Booted:"));

        /// <summary>Sends requests until the application has started again after a save that restarts it.</summary>
        public void WaitForRestart(int startsBefore)
        {
            for (var i = 0; i < 120 && (Get("/").StatusCode != HttpStatusCode.OK || Starts <= startsBefore); i++)
                System.Threading.Thread.Sleep(500);
            if (Starts <= startsBefore)
                throw new InvalidOperationException("The site did not restart.");
        }

        public HttpResponseMessage PostJson(string path, object body, string user = "admin")
            => Send(HttpMethod.Post, path, user, new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));

        /// <summary>The mails the site sent to this address, as its mail sink stored them.</summary>
        public string[] Mails(string to)
        {
            var folder = Path.Combine(SiteDirectory, "App_Data", "Mail", "new");
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(File.ReadAllText).Where(m => m.Contains("To: " + to)).ToArray() : new string[0];
        }

        /// <summary>Calls a back-office API controller of the add-on as the back office does, and reads its JSON answer.</summary>
        public Newtonsoft.Json.Linq.JObject ApiGet(string path, string user = "admin")
            => Newtonsoft.Json.Linq.JObject.Parse(Body(Get("/umbraco/backoffice/SEOChecker/" + path, user)));

        /// <summary>Posts to a back-office API controller; without a body it posts nothing, as a first load does.</summary>
        public Newtonsoft.Json.Linq.JObject ApiPost(string path, object body = null, string user = "admin")
            => Newtonsoft.Json.Linq.JObject.Parse(Body(body == null ? Send(HttpMethod.Post, "/umbraco/backoffice/SEOChecker/" + path, user) : PostJson("/umbraco/backoffice/SEOChecker/" + path, body, user)));

        public static string Body(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;

        /// <summary>Sets a field of a back-office page model, in its tab, as the screen does.</summary>
        public static Newtonsoft.Json.Linq.JObject SetField(Newtonsoft.Json.Linq.JObject model, string alias, Newtonsoft.Json.Linq.JToken value)
        {
            foreach (var property in model["tabs"].SelectMany(t => t["properties"]).Where(p => (string)p["alias"] == alias))
                property["value"] = value;
            return model;
        }

        /// <summary>The value of a field of a back-office page model.</summary>
        public static Newtonsoft.Json.Linq.JToken Field(Newtonsoft.Json.Linq.JObject model, string alias)
            => model["tabs"].SelectMany(t => t["properties"]).Single(p => (string)p["alias"] == alias)["value"];

        /// <summary>Runs a query on the example database and gives its output.</summary>
        public static string Sql(string query) => Run("mysql", $"-u root -N seochecker -e \"{query}\"").Trim();

        public static string Run(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(info))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException($"{file} {arguments} failed ({process.ExitCode}): {output.Result}{error.Result}");
                return output.Result;
            }
        }

        private static string FindRoot()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (directory != null && !File.Exists(Path.Combine(directory.FullName, "SEOChecker.sln")))
                directory = directory.Parent;
            return directory?.FullName ?? throw new InvalidOperationException("SEOChecker.sln not found above the tests.");
        }

        public void Dispose()
        {
            Run(Path.Combine(RepositoryRoot, "example", "start"), $"--stop {Port}");
            Directory.Delete(SiteDirectory, true);
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }
}
