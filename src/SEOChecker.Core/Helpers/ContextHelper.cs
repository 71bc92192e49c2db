/*
 * Gives static access to Umbraco's current context, helper and service context, and to a database
 * built from the umbracoDbDSN connection string.
 */
using NPoco;
using System.Web;
using Umbraco.Core.Services;
using Umbraco.Web;

namespace SEOChecker.Core.Helpers
{
    public static class ContextHelper
    {
        private static readonly object _lock = new object();

        /// <summary>
        /// Returns the ambient UmbracoContext when one exists. Otherwise it asks the context
        /// factory to ensure one around the current HTTP request, and it returns null if that
        /// yields no reference.
        /// </summary>
        public static UmbracoContext EnsuredContext()
        {
            var context = global::Umbraco.Web.Composing.Current.UmbracoContext;
            context =
                context ??
                LightInjectHelper.GetInstance<IUmbracoContextFactory>()
                    .EnsureUmbracoContext(new HttpContextWrapper(HttpContext.Current))?
                    .UmbracoContext;
            return context;
        }

        public static UmbracoHelper UmbracoHelper => global::Umbraco.Web.Composing.Current.UmbracoHelper;

        /// <summary>
        /// Use the umbracoDbDSN conection string DB
        /// </summary>
        public static IDatabase DataBase => new Database(System.Configuration.ConfigurationManager.ConnectionStrings["umbracoDbDSN"].ConnectionString, DatabaseType.Resolve(System.Configuration.ConfigurationManager.ConnectionStrings["umbracoDbDSN"].ProviderName, null), System.Data.Common.DbProviderFactories.GetFactory(System.Configuration.ConfigurationManager.ConnectionStrings["umbracoDbDSN"].ProviderName));

        public static ServiceContext Services
        {
            get
            {
                // The lock only serializes reading Current.Services; calls made on the returned
                // services run outside it.
                lock (_lock)
                {
                    return global::Umbraco.Web.Composing.Current.Services;
                }
            }
        }
    }
}
