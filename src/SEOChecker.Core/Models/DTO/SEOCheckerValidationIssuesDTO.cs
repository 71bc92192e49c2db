/*
 * Schema mappings for SEOChecker_ValidationIssues. The base type defines the stored columns and is
 * the type InstallDTOMigrations creates. The view type reuses the same table name and key and adds
 * document and template columns, which the created table does not have, so a query that fills it
 * must supply them.
 */
using System;
using NPoco;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("SEOChecker_ValidationIssues")]
    [PrimaryKey("IssueId")]
    [ExplicitColumns]
    public class SEOCheckerValidationIssuesDTO
    {
        [Column("IssueId")]
        [PrimaryKeyColumn]
        public int IssueId { get; set; }

        [Column("DocumentID")]
        public int DocumentID { get; set; }

        /// <summary>
        /// Length attributes size the created columns: 150 for codes, aliases and the template, and
        /// 2550 for the error texts. Category, ValidationType and ErrorType use the default length.
        /// </summary>
        [Column("ErrorCode")]
        [Length(150)]
        public string ErrorCode { get; set; }

        [Column("ValidatorAlias")]
        [Length(150)]
        public string ValidatorAlias { get; set; }

        [Column("ErrorDescription")]
        [Length(2550)]
        public string ErrorDescription { get; set; }

        [Column("Error")]
        [Length(2550)]
        public string Error { get; set; }

        [Column("Template")]
        [Length(150)]
        public string Template { get; set; }

        [Column("Category")]
        public string Category { get; set; }

        [Column("ValidationType")]
        public string ValidationType { get; set; }

        [Column("ErrorType")]
        public string ErrorType { get; set; }

        [Column("PropertyAlias")]
        [Length(150)]
        public string PropertyAlias { get; set; }

        [Column("CrawlDate")]
        public DateTime CrawlDate { get; set; }

        /// <summary>
        /// The column is created nullable, so a row can lack a resolved date.
        /// </summary>
        [Column("ResolvedDate")]
        [NullSetting(NullSetting = NullSettings.Null)]
        public DateTime? ResolvedDate { get; set; }

        [Column("Ignore")]
        public bool Ignore { get; set; }
    }

    [TableName("SEOChecker_ValidationIssues")]
    [PrimaryKey("IssueId")]
    [ExplicitColumns]
    public class SEOCheckerValidationIssuesViewDTO : SEOCheckerValidationIssuesDTO
    {
        [Column("DocumentTitle")]
        public string DocumentTitle { get; set; }

        /// <summary>
        /// TemplateID is mapped as a string, not an int.
        /// </summary>
        [Column("TemplateID")]
        public string TemplateID { get; set; }

        [Column("TemplateTitle")]
        public string TemplateTitle { get; set; }
    }
}
