/*
 * NPoco mapping for the icUrlTracker table, which InstallDTOMigrations does not create. Each row
 * holds an old URL, its query string and a regex, and a redirect target given as root and node ids
 * or a URL. It also holds an HTTP code and flags, notes, a 404 marker, a referrer and an insert
 * time.
 */
using System;
using NPoco;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("icUrlTracker")]
    [ExplicitColumns]
    public class UrlTrackerDTO
    {
        [Column("Id")]
        [PrimaryKeyColumn]
        public int Id { get; set; }   

        [Column("OldUrl")]
        public string OldUrl { get; set; }

        [Column("OldUrlQueryString")]
        public string OldUrlQueryString { get; set; }

        [Column("OldRegex")]
        public string OldRegex { get; set; }

        [Column("RedirectRootNodeId")]
        public int RedirectRootNodeId { get; set; }

        [Column("RedirectNodeId")]
        public int RedirectNodeId { get; set; }

        [Column("RedirectUrl")]
        public string RedirectUrl { get; set; }

        /// <summary>
        /// Stored as a plain int HTTP status code, and the mapping checks no range.
        /// </summary>
        [Column("RedirectHttpCode")]
        public int RedirectHttpCode { get; set; }

        [Column("RedirectPassThroughQueryString")]
        public bool RedirectPassThroughQueryString { get; set; }

        [Column("ForceRedirect")]
        public bool ForceRedirect { get; set; }

        [Column("Notes")]
        public string Notes { get; set; }

        [Column("Is404")]
        public bool Is404 { get; set; }

        [Column("Referrer")]
        public string Referrer { get; set; }

        [Column("Inserted")]
        public DateTime Inserted { get; set; }
    }
}
