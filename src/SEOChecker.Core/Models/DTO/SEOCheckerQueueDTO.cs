/*
 * Schema mapping for SEOChecker_Queue, which holds a document id, a queue time and a priority per
 * row, with no declared primary key.
 */
using System;
using NPoco;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("SEOChecker_Queue")]
    [ExplicitColumns]
    public class SEOCheckerQueueDTO
    {
        [Column("DocumentID")]
        public int DocumentID { get; set; }

        [Column("QueuedDateTime")]
        public DateTime QueuedDateTime { get; set; }

        [Column("Priority")]
        public int Priority { get; set; }
    }

    /// <summary>
    /// Adds text and path, which the created table lacks, so any query that fills this type must
    /// select them from elsewhere.
    /// </summary>
    [TableName("SEOChecker_Queue")]
    [ExplicitColumns]
    public class SEOCheckerQueueDTOView : SEOCheckerQueueDTO
    {
        [Column("text")]
        public string Name { get; set; }

        [Column("path")]
        public string Path { get; set; }
    }
}
