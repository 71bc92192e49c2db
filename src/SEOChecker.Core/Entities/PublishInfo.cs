/*
 * Pairs a document id with that document's published flag.
 */
namespace SEOChecker.Core.Entities
{
    public class PublishInfo
    {
        public int DocumentId { get; set; }

        public bool IsPublished { get; set; }
    }
}
