/*
 * Umbraco component that runs the package's migration plan at startup. Initialize builds the plan
 * and hands it to an Upgrader, which compares the stored state with the plan and runs only the
 * steps not yet done.
 */
using SEOChecker.Core.Installer;
using Umbraco.Core.Cache;
using Umbraco.Core.Composing;
using Umbraco.Core.Logging;
using Umbraco.Core.Migrations.Upgrade;
using Umbraco.Core.Scoping;
using Umbraco.Core.Services;

namespace SEOChecker.Core.Installer
{
    public class SEOCheckerInstaller :IComponent
    {
        private readonly IScopeProvider _scopeProvider;
        private readonly global::Umbraco.Core.Migrations.IMigrationBuilder _migrationBuilder;
        private readonly IKeyValueService _keyValueService;
        private readonly ILogger _logger;

        public SEOCheckerInstaller(IScopeProvider scopeProvider, global::Umbraco.Core.Migrations.IMigrationBuilder migrationBuilder, IKeyValueService keyValueService, ILogger logger)
        {
            _scopeProvider = scopeProvider;
            _migrationBuilder = migrationBuilder;
            _keyValueService = keyValueService;
            _logger = logger;
        }

        public void Initialize()
        {
            // The plan name keys the state kept in the key-value service, so renaming it would
            // make the upgrader run every step again from the empty state.
            var plan = new SEOCheckerMigrationPlan("SEOChecker");
            _logger.Debug<SEOCheckerInstaller>("SEOChecker: Check install");
            var upgrader = new Upgrader(plan);
            upgrader.Execute(_scopeProvider, _migrationBuilder, _keyValueService, _logger);
        }

        public void Terminate()
        {
        }
    }
}
