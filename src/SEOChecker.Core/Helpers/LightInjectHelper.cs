/*
 * Resolves a service of type T from Umbraco's current factory, returning default(T) when the
 * result is null or not a T.
 */
using Umbraco.Web.Composing;

namespace SEOChecker.Core.Helpers
{
    public static class LightInjectHelper
    {

        public static T GetInstance<T>()
        {
            var instance = Current.Factory.GetInstance(typeof(T));
            return instance != null && instance is T ? (T)instance : default(T);
        }
    }
}
