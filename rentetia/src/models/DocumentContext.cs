using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace rentetia.models
{
    /// <summary>
    /// The document store in the SQLite file that Settings1.ConnectionString names. The schema
    /// comes from AutomaticUpdater: Entity Framework neither creates nor migrates the database.
    /// </summary>
    [DbConfigurationType(typeof(DocumentContextConfiguration))]
    public class DocumentContext : DbContext
    {
        static DocumentContext()
        {
            Database.SetInitializer<DocumentContext>(null);
        }

        public DocumentContext()
            : base(new SQLiteConnection("Data Source=" + Settings1.Default.ConnectionString), true)
        {
        }

        public DbSet<Document> Documents { get; set; }
        public DbSet<Attachment> Attachments { get; set; }
        public DbSet<Property> Properties { get; set; }
    }

    /// <summary>
    /// Registers the SQLite provider in code, as no configuration file names it.
    /// </summary>
    public class DocumentContextConfiguration : DbConfiguration, IDbProviderFactoryResolver
    {
        public DocumentContextConfiguration()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            SetProviderFactoryResolver(this);
        }

        /// <summary>
        /// SQLite's connection does not report its factory, so it is named here.
        /// </summary>
        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            if (connection is SQLiteConnection)
                return SQLiteFactory.Instance;
            return DbProviderFactories.GetFactory(connection);
        }
    }
}
