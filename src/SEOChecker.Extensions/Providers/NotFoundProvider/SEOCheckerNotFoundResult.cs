namespace SEOChecker.Extensions.Providers.NotFoundProvider
{
    /// <summary>
    /// What a not-found provider returns for a request URL.
    /// </summary>
    public class SEOCheckerNotFoundResult
    {
        /// <summary>
        /// Umbraco node id to redirect to. 
        /// If the id is null, the url of the request will 
        /// be redirected to Path property
        /// </summary>
        public int? NodeId { get; set; }

        /// <summary>
        /// If the NotFound provider returns a result (not null), the url of the request will be redirected to this path
        /// </summary>
        public string Path { get; set; }
    }
}
