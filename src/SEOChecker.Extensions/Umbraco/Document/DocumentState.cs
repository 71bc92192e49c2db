/*
 * Lists the states a document can be in, including a root-node marker.
 */
namespace SEOChecker.Extensions.Umbraco.Document
{
    public enum DocumentState
    {
        Published,
        Unpublished,
        HasPendingChanges,
        Draft,
        RootNode
    }
}
