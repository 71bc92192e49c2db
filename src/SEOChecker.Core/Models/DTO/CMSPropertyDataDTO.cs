/*
 * NPoco mapping for rows of the cmsPropertyData table. With ExplicitColumns, only the attributed
 * properties are mapped. A value may be held in any one of the int, date, nvarchar or ntext
 * columns.
 */
using System;
using NPoco;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("cmsPropertyData")]
    [ExplicitColumns]
    public class CMSPropertyDataDTO
    {
        [Column("id")]
        public int Id { get; set; }

        [Column("contentNodeId")]
        public int ContentNodeId { get; set; }

        [Column("versionId")]
        public Guid? VersionId { get; set; }

        [Column("propertytypeid")]
        public int PropertyTypeId { get; set; }

        [Column("dataInt")]
        public int? DataInt { get; set; }

        [Column("dataDate")]
        public DateTime? DataDate { get; set; }

        [Column("dataNvarchar")]
        public string DataNVarchar { get; set; }

        [Column("dataNtext")]
        public string DataText { get; set; }
    }
}
