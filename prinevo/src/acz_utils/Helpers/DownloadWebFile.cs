using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace acz_utils.Helpers
{
    /// <summary>
    /// Downloads one address into a temporary file in the background and passes on the progress
    /// and the completion; a failed download completes with Error set. ResultFilePath names the
    /// file.
    /// </summary>
    public class DownloadWebFile
    {
        private readonly string url;

        public event DownloadProgressChangedEventHandler OnDownloadProgressChanged;
        public event AsyncCompletedEventHandler OnDownloadFileCompleted;

        public string ResultFilePath { get; private set; }

        public DownloadWebFile(string url)
        {
            this.url = url;
        }

        public void start()
        {
            ResultFilePath = Path.GetTempFileName();
            WebClient client = new WebClient();
            client.DownloadProgressChanged += (sender, e) => OnDownloadProgressChanged?.Invoke(this, e);
            client.DownloadFileCompleted += (sender, e) =>
            {
                client.Dispose();
                OnDownloadFileCompleted?.Invoke(this, e);
            };
            client.DownloadFileAsync(new Uri(url), ResultFilePath);
        }
    }
}
