// Stand-in for the Umbraco 8 host: the database (umbracoDbDSN through its provider, MariaDB here),
// scopes over it, the key-value store and the object type ids of umbracoNode.
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using NPoco;
using Umbraco.Core.Migrations;
using Umbraco.Core.Scoping;
using Umbraco.Core.Services;

namespace Umbraco.Core.Persistence
{
    /// <summary>
    /// Each database object opens its own connection from the umbracoDbDSN connection string.
    /// EnsureSchema, which Umbraco does not have, runs the embedded script only when umbracoNode is
    /// missing.
    /// </summary>
    public class UmbracoDatabase : Database, IUmbracoDatabase
    {
        private UmbracoDatabase(ConnectionStringSettings settings)
            : base(settings.ConnectionString, NPoco.DatabaseType.Resolve(settings.ProviderName, null), DbProviderFactories.GetFactory(settings.ProviderName))
        {
        }

        public static UmbracoDatabase Create() => new UmbracoDatabase(ConfigurationManager.ConnectionStrings["umbracoDbDSN"]);

        /// <summary>Creates the Umbraco tables (schema.sql) when umbracoNode is missing.</summary>
        public static void EnsureSchema()
        {
            using (var db = Create())
            {
                if (db.ExecuteScalar<int>("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = DATABASE() AND table_name = 'umbracoNode'") > 0)
                    return;
                using (var stream = typeof(UmbracoDatabase).Assembly.GetManifestResourceStream("Umbraco.schema.sql"))
                using (var reader = new StreamReader(stream))
                {
                    var script = string.Join("\n", reader.ReadToEnd().Split('\n').Where(l => !l.TrimStart().StartsWith("--")));
                    foreach (var statement in script.Split(';').Where(s => !string.IsNullOrWhiteSpace(s)))
                        db.Execute(statement);
                }
            }
        }
    }

    /// <summary>The nodeObjectType of each kind of umbracoNode row.</summary>
    public static class ObjectTypes
    {
        public static readonly Guid Document = new Guid("c66ba18e-eaf3-4cff-8a22-41b16d66a972");
        public static readonly Guid Media = new Guid("b796f64c-1f99-4ffb-b886-4bf4bc011a9c");
        public static readonly Guid DocumentType = new Guid("a2cb7800-f571-4787-9638-bc48539a0efb");
        public static readonly Guid MediaType = new Guid("4ea4382b-2f5a-4c2b-9587-ae9b3cf3602e");
        public static readonly Guid DataType = new Guid("30a2a501-1978-4ddb-a57b-f7efed43ba3c");
        public static readonly Guid Template = new Guid("6fbde604-4178-42ce-a10b-8a2600a2f07d");
        public static readonly Guid DocumentTypeContainer = new Guid("521231e3-8b37-469c-9f9d-51afc91feb7b");
        public static readonly Guid DocumentBlueprint = new Guid("6ebef410-03aa-48cf-a792-e1c1cb087aca");

        public static Guid Of(Models.UmbracoObjectTypes type)
        {
            switch (type)
            {
                case Models.UmbracoObjectTypes.Document: return Document;
                case Models.UmbracoObjectTypes.Media: return Media;
                case Models.UmbracoObjectTypes.DocumentType: return DocumentType;
                case Models.UmbracoObjectTypes.MediaType: return MediaType;
                case Models.UmbracoObjectTypes.DataType: return DataType;
                case Models.UmbracoObjectTypes.Template: return Template;
                case Models.UmbracoObjectTypes.DocumentTypeContainer: return DocumentTypeContainer;
                case Models.UmbracoObjectTypes.DocumentBlueprint: return DocumentBlueprint;
                // DataTypeContainer and MediaTypeContainer fall here and give Guid.Empty, while
                // Umbraco maps each of them to its own id.
                default: return Guid.Empty;
            }
        }
    }

    /// <summary>A unit of work on its own connection and transaction.</summary>
    public class Scope : IScope
    {
        private readonly UmbracoDatabase _database = UmbracoDatabase.Create();
        private bool _completed;

        /// <summary>
        /// Each scope takes a new connection and a transaction of its own; unlike in Umbraco, a
        /// scope created inside another does not join it.
        /// </summary>
        public Scope()
        {
            _database.BeginTransaction();
        }

        public IDatabase Database => _database;

        public void Complete() => _completed = true;

        public void Dispose()
        {
            if (_completed)
                _database.CompleteTransaction();
            else
                _database.AbortTransaction();
            _database.Dispose();
        }
    }

    public class ScopeProvider : IScopeProvider
    {
        public IScope CreateScope() => new Scope();
    }

    public class KeyValueService : IKeyValueService
    {
        public string GetValue(string key)
        {
            using (var db = UmbracoDatabase.Create())
                return db.ExecuteScalar<string>("SELECT value FROM umbracoKeyValue WHERE `key` = @0", key);
        }

        public void SetValue(string key, string value)
        {
            using (var db = UmbracoDatabase.Create())
                db.Execute("REPLACE INTO umbracoKeyValue (`key`, value, updated) VALUES (@0, @1, @2)", key, value, DateTime.Now);
        }
    }
}
