// Stand-in for the Umbraco 8 host: migration plans, the upgrader that keeps a plan's state in
// umbracoKeyValue, and Create.Table<T>() writing the table's DDL from the DTO's attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NPoco;
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence.DatabaseAnnotations;
using Umbraco.Core.Scoping;
using Umbraco.Core.Services;

namespace Umbraco.Core.Migrations
{
    public interface IMigrationContext
    {
        IUmbracoDatabase Database { get; }
        ILogger Logger { get; }
    }

    public interface IUmbracoDatabase : IDatabase
    {
    }

    public interface IMigration
    {
        void Migrate();
    }

    public interface IMigrationBuilder
    {
        IMigration Build(Type migrationType, IMigrationContext context);
    }

    /// <summary>Creates a migration through its (IMigrationContext) constructor.</summary>
    public class MigrationBuilder : IMigrationBuilder
    {
        /// <summary>
        /// The migration must have a constructor taking only the context, whereas Umbraco's
        /// MigrationBuilder creates it through the container, so a migration there may also take
        /// other registered services.
        /// </summary>
        public IMigration Build(Type migrationType, IMigrationContext context)
            => (IMigration)Activator.CreateInstance(migrationType, context);
    }

    public class MigrationContext : IMigrationContext
    {
        public MigrationContext(IUmbracoDatabase database, ILogger logger)
        {
            Database = database;
            Logger = logger;
        }

        public IUmbracoDatabase Database { get; }
        public ILogger Logger { get; }
    }

    public abstract class MigrationBase : IMigration
    {
        protected MigrationBase(IMigrationContext context)
        {
            Context = context;
        }

        protected IMigrationContext Context { get; }

        protected IUmbracoDatabase Database => Context.Database;

        protected ILogger Logger => Context.Logger;

        public abstract void Migrate();

        protected bool TableExists(string tableName)
            => Database.ExecuteScalar<int>("SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = DATABASE() AND table_name = @0", tableName) > 0;

        protected CreateBuilder Create => new CreateBuilder(Context);
    }

    public class CreateBuilder
    {
        private readonly IMigrationContext _context;

        public CreateBuilder(IMigrationContext context)
        {
            _context = context;
        }

        public CreateTableOfDtoBuilder Table<TDto>() => new CreateTableOfDtoBuilder(_context, typeof(TDto));
    }

    /// <summary>
    /// Builds CREATE TABLE from the DTO: [TableName], [Column], [PrimaryKeyColumn], [Length] and
    /// [NullSetting]. Value types are NOT NULL unless nullable; strings may be null.
    /// </summary>
    public class CreateTableOfDtoBuilder
    {
        private readonly IMigrationContext _context;
        private readonly Type _dtoType;

        public CreateTableOfDtoBuilder(IMigrationContext context, Type dtoType)
        {
            _context = context;
            _dtoType = dtoType;
        }

        public void Do() => _context.Database.Execute(ToSql());

        public string ToSql()
        {
            var tableName = _dtoType.FirstAttribute<TableNameAttribute>()?.Value ?? _dtoType.Name;
            var columns = new List<string>();
            string primaryKey = null;
            foreach (var property in _dtoType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var column = property.GetCustomAttribute<ColumnAttribute>();
                if (column == null || property.GetCustomAttribute<ResultColumnAttribute>() != null)
                    continue;
                var name = column.Name ?? property.Name;
                var key = property.GetCustomAttribute<PrimaryKeyColumnAttribute>();
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                // A string or nullable value-type column is NULL even without [NullSetting], and
                // [NullSetting(NotNull)] on a string changes nothing, while Umbraco makes a column
                // nullable only when [NullSetting] says NullSettings.Null.
                var nullable = key == null && (!property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null
                    || property.GetCustomAttribute<NullSettingAttribute>()?.NullSetting == NullSettings.Null);
                var definition = $"`{name}` {SqlType(type, property.GetCustomAttribute<LengthAttribute>()?.Length)} {(nullable ? "NULL" : "NOT NULL")}";
                if (key != null)
                {
                    primaryKey = name;
                    if (key.AutoIncrement)
                        definition += " AUTO_INCREMENT";
                }
                columns.Add(definition);
            }
            if (primaryKey != null)
                columns.Add($"PRIMARY KEY (`{primaryKey}`)");
            // The statement is in MySQL syntax (backquoted names, AUTO_INCREMENT, utf8mb4),
            // whereas Umbraco builds it through its SQL syntax provider for SQL Server or SQL CE.
            return $"CREATE TABLE `{tableName}` ({string.Join(", ", columns)}) CHARACTER SET utf8mb4";
        }

        private static string SqlType(Type type, int? length)
        {
            if (type == typeof(int) || type.IsEnum) return "INT";
            if (type == typeof(long)) return "BIGINT";
            if (type == typeof(bool)) return "TINYINT(1)";
            if (type == typeof(DateTime)) return "DATETIME";
            if (type == typeof(decimal)) return "DECIMAL(38,6)";
            if (type == typeof(double)) return "DOUBLE";
            if (type == typeof(Guid)) return "CHAR(36)";
            return length > 4000 ? "LONGTEXT" : $"VARCHAR({length ?? 255})";
        }
    }

    /// <summary>The steps of a plan: a chain of states from "" to the final state.</summary>
    public class MigrationPlan
    {
        private readonly Dictionary<string, Transition> _transitions = new Dictionary<string, Transition>();
        private string _prevState = string.Empty;

        public MigrationPlan(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string InitialState => string.Empty;

        public string FinalState { get; private set; } = string.Empty;

        public MigrationPlan From(string sourceState)
        {
            _prevState = sourceState ?? string.Empty;
            return this;
        }

        public MigrationPlan To<TMigration>(string targetState) where TMigration : IMigration
        {
            // A second To from the same source state overwrites the earlier transition, where
            // Umbraco's MigrationPlan throws because that transition is already defined.
            _transitions[_prevState] = new Transition(_prevState, targetState, typeof(TMigration));
            _prevState = targetState;
            FinalState = targetState;
            return this;
        }

        internal Transition GetTransition(string state) => _transitions.TryGetValue(state ?? string.Empty, out var t) ? t : null;

        internal class Transition
        {
            public Transition(string sourceState, string targetState, Type migrationType)
            {
                SourceState = sourceState;
                TargetState = targetState;
                MigrationType = migrationType;
            }

            public string SourceState { get; }
            public string TargetState { get; }
            public Type MigrationType { get; }
        }
    }
}

namespace Umbraco.Core.Migrations.Install
{
}

namespace Umbraco.Core.Migrations.Upgrade
{
    /// <summary>Runs a plan from the state stored under "Umbraco.Core.Upgrader.State+{plan}" to its end.</summary>
    public class Upgrader
    {
        public Upgrader(MigrationPlan plan)
        {
            Plan = plan;
        }

        public MigrationPlan Plan { get; }

        public string StateValueKey => "Umbraco.Core.Upgrader.State+" + Plan.Name;

        public void Execute(IScopeProvider scopeProvider, IMigrationBuilder migrationBuilder, IKeyValueService keyValueService, ILogger logger)
        {
            var state = keyValueService.GetValue(StateValueKey) ?? Plan.InitialState;
            using (var scope = scopeProvider.CreateScope())
            {
                var context = new MigrationContext((IUmbracoDatabase)scope.Database, logger);
                var transition = Plan.GetTransition(state);
                // A stored state with no transition ends the loop quietly and leaves the state as
                // it was, while Umbraco's plan throws on an unknown state.
                while (transition != null && state != Plan.FinalState)
                {
                    logger.Info<Upgrader>($"Execute {transition.MigrationType.Name} ({Plan.Name}: {state} -> {transition.TargetState})");
                    migrationBuilder.Build(transition.MigrationType, context).Migrate();
                    state = transition.TargetState;
                    keyValueService.SetValue(StateValueKey, state);
                    transition = Plan.GetTransition(state);
                }
                scope.Complete();
            }
        }
    }
}
