/*
 * Typed access to the application's configuration. Its one shared instance is wrapped by
 * ApplicationSettingsBase.Synchronized, so reads from several threads are serialized.
 */
namespace selridex.Properties {
    
    
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The update descriptor that MainWindow checks at start; by default on this machine.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8080/selridex/update.json")]
        public string ApplicationUpdateUrl {
            get {
                // Application-scoped, so it has no setter and is read-only at run time. When the
                // configuration file gives no value, the default attribute's value is returned.
                return ((string)(this["ApplicationUpdateUrl"]));
            }
        }
    }
}
