/*
 * Copies every file under the repository's src folder into a www folder inside a fresh temporary
 * directory, starts serve.sh through bash on a free loopback port, and polls Error.aspx until it
 * answers 200. Tests then call Get and Text, which block on an HttpClient that does not follow
 * redirects. Dispose closes the client, kills the server's process tree and deletes the temporary
 * directory with everything the site wrote there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace CustomXmlConfiguration.Tests
{
    /// <summary>
    /// Serves a temporary copy of the built web root with serve.sh, as README's start command does.
    /// </summary>
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// Found once per test run by walking up from the test binaries' folder to the first folder
        /// holding serve.sh.
        /// </summary>
        static readonly string Repo = FindRepo();

        /// <summary>
        /// Each Site gets its own directory, so tests can edit files without touching the
        /// repository or each other.
        /// </summary>
        readonly string temp = Directory.CreateTempSubdirectory("site").FullName;

        readonly Process server;

        readonly HttpClient client;

        public string WebRoot { get { return Path.Combine(temp, "www"); } }

        public Site()
        {
            string source = Path.Combine(Repo, "src");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(WebRoot, Path.GetRelativePath(source, file));
                // File.Copy creates no folders, so each target's parent folder is made first.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            // The system picks a free port for a listener bound to port 0, and that listener is
            // stopped so serve.sh can bind the port.
            int port = FreePort();
            ProcessStartInfo start = new ProcessStartInfo("bash", new[] { Path.Combine(Repo, "serve.sh"), WebRoot, port.ToString() });
            // This keeps the server's temporary files under temp, so Dispose deletes them too.
            start.Environment["TMPDIR"] = temp;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            server = Process.Start(start);
            // Reading both streams in the background keeps the server from stalling once a full
            // pipe buffer blocks its writes.
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();

            // With redirects off, a 302 reaches the test as it was sent.
            client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            client.BaseAddress = new Uri("http://127.0.0.1:" + port + "/");
            // Error.aspx reads no settings, so waiting on it writes nothing to the log.
            for (DateTime end = DateTime.Now.AddSeconds(60); !Started(); Thread.Sleep(250))
            {
                if (server.HasExited || DateTime.Now > end)
                {
                    // A throwing constructor hands nothing to a using block, so cleanup has to
                    // happen here.
                    Dispose();
                    throw new Exception("The site did not start.");
                }
            }
        }

        bool Started()
        {
            try
            {
                return Get("Error.aspx").StatusCode == HttpStatusCode.OK;
            }
            catch (HttpRequestException)
            {
                // A refused connection while the server is starting counts as not started yet.
                return false;
            }
        }

        public HttpResponseMessage Get(string path)
        {
            // The path is resolved against BaseAddress, so an empty path requests the site root.
            return client.GetAsync(path).GetAwaiter().GetResult();
        }

        public string Text(string path)
        {
            return Get(path).Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            client.Dispose();
            server.Kill(true);
            server.WaitForExit();
            Directory.Delete(temp, true);
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static string FindRepo()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "serve.sh")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return dir;
        }
    }
}
