using Newtonsoft.Json.Linq;
using System;
using System.IO;
using selridex.update.utilities;

namespace selridex.update.application
{
    /// <summary>
    /// Reads the update descriptor, a JSON object such as
    /// {"version": "1.2.0.0", "url": "http://…/setup.exe", "hash": "…", "hashType": 2}, where
    /// hashType is a HashType value, and tells through OnUpdateNeeded whether its version is newer
    /// than the running one.
    /// </summary>
    public class UpdateChecker
    {
        public delegate void UpdateNeeded(bool isUpdateNeeded);
        public event UpdateNeeded OnUpdateNeeded;

        private readonly string descriptorFilePath;
        private readonly string currentVersion;

        internal string UpdateUrl { get; private set; }
        internal string UpdateHash { get; private set; }
        internal HashType UpdateHashType { get; private set; }

        public UpdateChecker(string descriptorFilePath, string currentVersion)
        {
            this.descriptorFilePath = descriptorFilePath;
            this.currentVersion = currentVersion;
        }

        public void start()
        {
            JObject descriptor = JObject.Parse(File.ReadAllText(descriptorFilePath));
            UpdateUrl = (string)descriptor["url"];
            UpdateHash = (string)descriptor["hash"];
            UpdateHashType = (HashType)(int)descriptor["hashType"];
            bool isUpdateNeeded = new Version((string)descriptor["version"]) > new Version(currentVersion);
            OnUpdateNeeded?.Invoke(isUpdateNeeded);
        }
    }
}
