/*
 * Exposes the database path setting to a settings host. getProperties builds a fresh one-item list
 * from the stored value and keeps it in a static field. save then writes that item's possibly
 * edited value back to the user settings and persists them.
 */
using System;
using zenvedor.settings;
using System.Collections.Generic;
using System.Linq;

namespace rentetia.plugin
{
    public class SettingsDefinition : ISettingsDefinition
    {

        static List<SettingsObject> properties;
        string connectionStringName = "rentetia.ConnectionString";

        public List<SettingsObject> getProperties()
        {

            properties = new List<SettingsObject>();

            SettingsObject connectionStringSetting = new SettingsObject() { 
				Value = rentetia.Settings1.Default.ConnectionString, 
				Name = connectionStringName, 
				Label="rentetia: Path to database file."
			};
            properties.Add(connectionStringSetting);

            return properties;

        }

        public void save()
        {
			// This needs a prior getProperties call, and Single throws unless exactly one item has
			// this name.
			rentetia.Settings1.Default.ConnectionString = properties.Where(p=>p.Name == connectionStringName).Single().Value;
			rentetia.Settings1.Default.Save();
        }
    }
}
