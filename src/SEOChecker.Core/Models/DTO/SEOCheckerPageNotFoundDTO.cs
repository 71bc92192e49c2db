/*
 * Schema mapping for SEOChecker_PageNotFound. Each row describes a URL with its domain, query
 * string, referer, access count and last access time, plus a redirect URL and ignore and wildcard
 * flags.
 */
using System;
using NPoco;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("SEOChecker_PageNotFound")]
    [PrimaryKey("NotFoundId")]
    [ExplicitColumns]
    public class SEOCheckerPageNotFoundDTO
    {
        [Column("NotFoundId")]
        [PrimaryKeyColumn]
        public int NotFoundId { get; set; }

        [Column("Url")]
        public string Url { get; set; }

        [Column("DocumentID")]
        public int DocumentID { get; set; }

        [Column("Ignore")]
        public bool Ignore { get; set; }

        [Column("TimesAccessed")]
        public int? TimesAccessed { get; set; }

        [Column("LastTimeAccessed")]
        public DateTime? LastTimeAccessed { get; set; }

        [Column("RedirectUrl")]
        public string RedirectUrl { get; set; }

        /// <summary>
        /// Only Referer is explicitly marked nullable for table creation; the other string columns
        /// use the default null setting.
        /// </summary>
        [Column("Referer")]
        [NullSetting(NullSetting = NullSettings.Null)]
        public string Referer { get; set; }

        [Column("ContentType")]
        public string ContentType { get; set; }

        [Column("Domain")]
        public string Domain { get; set; }

        [Column("QueryString")]
        public string QueryString { get; set; }

        [Column("WildCard")]
        public bool WildCard { get; set; }
    }
}
