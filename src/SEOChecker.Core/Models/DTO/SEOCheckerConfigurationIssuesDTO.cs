/*
 * NPoco and Umbraco schema mapping for the SEOChecker_ConfigurationIssues table, which
 * InstallDTOMigrations creates when it is missing. Each row holds one configuration issue with its
 * code, validator, texts, category and dates.
 */
using System;
using NPoco;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("SEOChecker_ConfigurationIssues")]
    [PrimaryKey("IssueId")]
    [ExplicitColumns]
    public class SEOCheckerConfigurationIssuesDTO
    {
        /// <summary>
        /// AutoIncrement lets the database assign IssueId on insert, so new rows can leave it at 0.
        /// </summary>
        [Column("IssueId")]
        [PrimaryKeyColumn(AutoIncrement = true)]
        public int IssueId { get; set; }

        [Column("ErrorCode")]
        public string ErrorCode { get; set; }

        [Column("ValidatorAlias")]
        public string ValidatorAlias { get; set; }

        [Column("ErrorDescription")]
        public string ErrorDescription { get; set; }

        [Column("Error")]
        public string Error { get; set; }

        [Column("ErrorType")]
        public string ErrorType { get; set; }

        [Column("Category")]
        public string Category { get; set; }

        [Column("CrawlDate")]
        public DateTime CrawlDate { get; set; }

        /// <summary>
        /// The column is created nullable, so a row may have no resolved date.
        /// </summary>
        [Column("ResolvedDate")]
        [NullSetting(NullSetting = NullSettings.Null)]
        public DateTime? ResolvedDate { get; set; }

        [Column("Ignore")]
        public bool Ignore { get; set; }
    }
}
