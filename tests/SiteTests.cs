/*
 * Starts a separate Site for each test, changes Settings.config in that copy's web root, and
 * checks the page, redirect or log file the server produces. Cases cover the default name, an edit
 * seen on the next request, a missing or wrong-root file sending the browser to Error.aspx, and
 * log entries written only once enough have queued.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace CustomXmlConfiguration.Tests
{
    public class SiteTests
    {
        /// <summary>
        /// Error.aspx must show this text inside a paragraph.
        /// </summary>
        const string Message = "Website Configuration problem! please contact with webmaster.";

        [Fact]
        public void HomePageShowsTheSettingsName()
        {
            using (Site site = new Site())
            {
                Assert.Contains("<span id=\"lblShowSettings\">Custom Xml Configuration</span>", site.Text(""));
            }
        }

        [Fact]
        public void EditedSettingsShowOnTheNextRequest()
        {
            using (Site site = new Site())
            {
                Assert.Contains("Custom Xml Configuration", site.Text(""));
                File.WriteAllText(Path.Combine(site.WebRoot, "Settings.config"), "<Settings><name>Renamed Site</name></Settings>");
                // The cache entry is dropped by a file watcher, which hears of the edit a few milliseconds later.
                Thread.Sleep(1000);
                Assert.Contains("<span id=\"lblShowSettings\">Renamed Site</span>", site.Text(""));
            }
        }

        [Theory]
        [InlineData(null)]
        [InlineData("<Config><name>Wrong Root</name></Config>")]
        public void UnloadableSettingsRedirectToTheErrorPage(string settings)
        {
            using (Site site = new Site())
            {
                string file = Path.Combine(site.WebRoot, "Settings.config");
                if (settings == null)
                {
                    File.Delete(file);
                }
                else
                {
                    File.WriteAllText(file, settings);
                }

                HttpResponseMessage response = site.Get("");
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Uri location = response.Headers.Location;
                // Only the path is compared; anything after the question mark is ignored.
                Assert.Equal("/Error.aspx", location.OriginalString.Split('?')[0]);
                // Location holds a relative URL, which Text resolves against the site's base
                // address.
                Assert.Contains("<p>" + Message + "</p>", site.Text(location.OriginalString));
            }
        }

        [Fact]
        public void FailuresReachTheDatedLogFileWhenTheQueueIsFull()
        {
            using (Site site = new Site())
            {
                File.Delete(Path.Combine(site.WebRoot, "Settings.config"));
                // The logs folder sits beside www in the temporary directory, and the name uses
                // the same yyyy-MM-dd date as Log.LogDate.
                string log = Path.Combine(site.WebRoot, "..", "logs", DateTime.Now.ToString("yyyy-MM-dd") + "_errors.log");

                // Each failed request queues two entries, and Web.config's queueSize is 4.
                site.Get("");
                // After one request the queue holds two entries, fewer than four, so nothing has
                // been written yet.
                Assert.False(File.Exists(log));
                site.Get("");
                // The second request brings the queue to four entries, which puts the missing
                // file's exception into the log.
                Assert.Contains("System.IO.FileNotFoundException", File.ReadAllText(log));
            }
        }
    }
}
