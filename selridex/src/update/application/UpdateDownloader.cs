/*
 * Wraps a BackgroundWorker. start queues downloadAndStart on a pool thread, and the worker's
 * completion is re-raised as OnRunWorkerCompleted with this object as sender. The checker is only
 * read, on the worker thread, so its URL, hash and hash type must be set before start. Handlers
 * should also be attached before start.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using selridex.update.utilities;

namespace selridex.update.application
{
    /// <summary>
    /// Downloads the update file that the checker read from the descriptor in a background worker,
    /// checks its hash and starts it. A failed download or a hash that differs ends the work with
    /// Error set, and nothing is started.
    /// </summary>
    public class UpdateDownloader
    {
        private readonly UpdateChecker checker;
        private readonly BackgroundWorker worker = new BackgroundWorker();

        public event RunWorkerCompletedEventHandler OnRunWorkerCompleted;

        public UpdateDownloader(UpdateChecker checker)
        {
            this.checker = checker;
            worker.DoWork += downloadAndStart;
            worker.RunWorkerCompleted += (sender, e) => OnRunWorkerCompleted?.Invoke(this, e);
        }

        public void start()
        {
            // RunWorkerAsync throws InvalidOperationException while the worker is still busy, so
            // start can't be called again until completion.
            worker.RunWorkerAsync();
        }

        private void downloadAndStart(object sender, DoWorkEventArgs e)
        {
            string filePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(checker.UpdateUrl).LocalPath));
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(checker.UpdateUrl, filePath);
            }
            // BitConverter yields upper-case hex, so the comparison ignores case and accepts a
            // lower-case hash in the descriptor.
            if (!computeHash(filePath).Equals(checker.UpdateHash, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("The hash of the downloaded update does not match the descriptor.");
            Process.Start(filePath);
        }

        private string computeHash(string filePath)
        {
            using (HashAlgorithm algorithm = createAlgorithm())
            using (FileStream stream = File.OpenRead(filePath))
            {
                // ToString gives pairs like 0A-1B; removing the dashes leaves 0A1B, the form
                // compared above.
                return BitConverter.ToString(algorithm.ComputeHash(stream)).Replace("-", "");
            }
        }

        private HashAlgorithm createAlgorithm()
        {
            // Any hash type other than MD5 and SHA1 falls back to SHA512.
            switch (checker.UpdateHashType)
            {
                case HashType.MD5:
                    return MD5.Create();
                case HashType.SHA1:
                    return SHA1.Create();
                default:
                    return SHA512.Create();
            }
        }
    }
}
