namespace SEOChecker.Extensions.Umbraco.Context
{
    /// <summary>
    /// Interface to decouple actual Umbraco context from using code.
    /// </summary>
    public interface IContextInfo
    {
        /// <summary>
        /// The current host.
        /// </summary>
        string Host { get; }

        /// <summary>
        /// The current scheme.
        /// </summary>
        string Scheme { get; }

        /// <summary>
        /// The current url.
        /// </summary>
        string Url { get; }

        /// <summary>
        /// The current user agent.
        /// </summary>
        string UserAgent { get; }

        /// <summary>
        /// Indicates whether Umbraco is in edit mode.
        /// </summary>
        bool EditMode { get; }

        /// <summary>
        /// True if hideTopLevelNodeFromPath is activated in the umbraco settings
        /// otherwise false
        /// </summary>
        bool HideTopLevelNodeFromPath { get; }

        /// <summary>
        /// Returns the domain and root node e.g. example.com/3579
        /// </summary>
        string DomainAndRootNode { get; }

        /// <summary>
        /// Path to the document e.g. -1,1023,1126
        /// </summary>
        string Path { get; }
    }
}
