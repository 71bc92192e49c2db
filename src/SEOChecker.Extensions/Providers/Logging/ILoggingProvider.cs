/*
 * Declares logging at debug, info and error level, each call tagged with a caller-chosen type
 * argument.
 */
namespace SEOChecker.Extensions.Providers.Logging
{
    using System;

    public interface ILoggingProvider
    {
        void AddDebug<T>(string message);

        void AddInfo<T>(string message);

        void AddError<T>(string message, Exception ex);
    }
}
