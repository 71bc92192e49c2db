/*
 * Read mappings. UmbracoDomains maps a domain name, a language code, a root node id and a text
 * column onto UmbracoDomain. UmbracoNodeInfoDTO is an unattributed carrier for a node's id, text
 * and object type.
 */
using System;
using NPoco;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("UmbracoDomain")]
    [ExplicitColumns]
    public class UmbracoDomains
    {
        [Column("domainRootStructureID")]
        public int DomainRootStructureID { get; set; }

        [Column("text")]
        public string Name { get; set; }

        [Column("languageISOCode")]
        public string LanguageISOCode { get; set; }

        [Column("domainName")]
        public string DomainName { get; set; }
    }

    public class UmbracoNodeInfoDTO
    {
        public int Id { get; set; }

        public string Text { get; set; }

        public Guid NodeObjectType { get; set; }
    }
}
