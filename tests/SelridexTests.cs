/*
 * Runs the update flow against an HttpListener on a free loopback port. DownloadWebFile fetches
 * the descriptor and UpdateChecker reads it; in the last test, UpdateDownloader fetches and
 * hash-checks the installer. Served files live in a dictionary keyed by URL path, filled before
 * any request is made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using acz_utils.Helpers;
using selridex.update.application;
using Xunit;

namespace tests
{
    /// <summary>
    /// The update check as MainWindow joins it, against a web site on this machine.
    /// </summary>
    public class SelridexTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        private readonly string site;

        public SelridexTests()
        {
            // Port 0 lets the system pick a free port. The probe is stopped so HttpListener can
            // bind that number, which another process could take in between.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            site = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(site);
            listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        private void serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, and that ends this thread.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                byte[] body;
                // A path with no entry gets 404 and an empty body.
                context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath, out body) ? 200 : 404;
                if (body != null)
                    context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void publishDescriptor(string version, string hash)
        {
            files["/setup.exe"] = Encoding.ASCII.GetBytes("update");
            files["/update.json"] = Encoding.ASCII.GetBytes(
                "{\"version\": \"" + version + "\", \"url\": \"" + site + "setup.exe\", \"hash\": \"" + hash + "\", \"hashType\": 0}");
        }

        private DownloadWebFile download(string url, out AsyncCompletedEventArgs completion)
        {
            DownloadWebFile downloadJsonFile = new DownloadWebFile(url);
            AsyncCompletedEventArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            downloadJsonFile.OnDownloadFileCompleted += (sender, e) => { result = e; done.Set(); };
            downloadJsonFile.start();
            // Completion is raised on another thread. The wait fails the test after 30 seconds
            // instead of hanging.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            completion = result;
            return downloadJsonFile;
        }

        private UpdateChecker check(string currentVersion, out bool? isUpdateNeeded)
        {
            AsyncCompletedEventArgs completion;
            DownloadWebFile downloadJsonFile = download(site + "update.json", out completion);
            Assert.Null(completion.Error);
            bool? result = null;
            UpdateChecker checker = new UpdateChecker(downloadJsonFile.ResultFilePath, currentVersion);
            checker.OnUpdateNeeded += needed => result = needed;
            checker.start();
            // This is read right after start, so the tests rely on OnUpdateNeeded being raised
            // before start returns; otherwise the value stays null.
            isUpdateNeeded = result;
            return checker;
        }

        [Fact]
        public void UpdateIsNeededOnlyForANewerVersion()
        {
            publishDescriptor("1.2.0.0", "00");
            bool? isUpdateNeeded;

            check("1.1.9.9", out isUpdateNeeded);
            Assert.True(isUpdateNeeded);

            check("1.2.0.0", out isUpdateNeeded);
            Assert.False(isUpdateNeeded);
        }

        [Fact]
        public void DownloadFromAnUnreachableSiteCompletesWithError()
        {
            AsyncCompletedEventArgs completion;

            // Nothing is expected to listen on port 1. The failed connection arrives as
            // completion.Error rather than as a thrown exception.
            download("http://localhost:1/update.json", out completion);

            Assert.NotNull(completion.Error);
        }

        [Fact]
        public void UpdateWithAWrongHashCompletesWithErrorAndStartsNothing()
        {
            // The version is newer, so the check passes, but the hash can't match the served
            // bytes. The worker therefore throws before Process.Start.
            publishDescriptor("2.0.0.0", "0123456789abcdef0123456789abcdef");
            bool? isUpdateNeeded;
            UpdateChecker checker = check("1.0.0.0", out isUpdateNeeded);
            RunWorkerCompletedEventArgs completion = null;
            ManualResetEvent done = new ManualResetEvent(false);
            UpdateDownloader updateDownloader = new UpdateDownloader(checker);
            updateDownloader.OnRunWorkerCompleted += (sender, e) => { completion = e; done.Set(); };

            updateDownloader.start();

            Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            Assert.IsType<System.IO.InvalidDataException>(completion.Error);
        }
    }
}
