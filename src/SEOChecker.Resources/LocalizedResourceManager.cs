using System.Resources;

namespace SEOChecker.Resources
{
    /// <summary>
    /// Localized ResourceManager
    /// </summary>
    internal class LocalizedResourceManager
    {
        /// <summary>
        /// Gets or sets the locale.
        /// </summary>
        public string Locale { get; set; }

        /// <summary>
        /// Gets or sets the resource manager.
        /// </summary>
        public ResourceManager ResourceManager { get; set; }
    }
}
