using System.IO;
using rentetia.models;

namespace rentetia.Migrations
{
    /// <summary>
    /// Brings the database file that Settings1 names up to the schema in schema.sql, which ships
    /// inside this assembly. The script creates only what is missing, so a second run changes
    /// nothing.
    /// </summary>
    public class AutomaticUpdater
    {
        public static void updateDatabase()
        {
            string script;
            using (Stream stream = typeof(AutomaticUpdater).Assembly.GetManifestResourceStream("rentetia.Migrations.schema.sql"))
            using (StreamReader reader = new StreamReader(stream))
            {
                script = reader.ReadToEnd();
            }
            using (DocumentContext db = new DocumentContext())
            {
                db.Database.ExecuteSqlCommand(script);
            }
        }
    }
}
