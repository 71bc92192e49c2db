using System;
using Umbraco.Core.Logging;
using SEOChecker.Extensions.Providers.Logging;

namespace SEOChecker.Core.Providers.LogProvider
{
    /// <summary>
    /// Hands the add-on's log messages on to the host's logger, with T as the logging type.
    /// </summary>
    public class UmbracoLoggingProvider : ILoggingProvider
    {
        public void AddDebug<T>(string message)
        {
            global::Umbraco.Web.Composing.Current.Logger.Debug<T>(message);
        }

        public void AddInfo<T>(string message)
        {
            global::Umbraco.Web.Composing.Current.Logger.Info<T>(message);
        }

        public void AddError<T>(string message, Exception ex)
        {
            global::Umbraco.Web.Composing.Current.Logger.Error<T>(message, ex);
        }
    }
}
