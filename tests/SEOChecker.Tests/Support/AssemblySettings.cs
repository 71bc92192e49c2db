using Xunit;

// The tests share the add-on's static caches, HttpContext.Current and one database.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SEOChecker.Tests.Support
{
    internal static class AssemblySetup
    {
        /// <summary>Sets the test site up before any test touches System.Web.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Initialize() => TestSite.Use();
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
