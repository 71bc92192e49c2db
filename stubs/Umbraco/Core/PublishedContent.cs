// Stand-in for the Umbraco 8 host: published content types as the add-on and its templates read them.
using System;
using System.Collections.Generic;

namespace Umbraco.Core.Models.PublishedContent
{
    public enum PublishedItemType
    {
        Unknown,
        Element,
        Content,
        Media,
        Member
    }

    public interface IPublishedContentType
    {
        int Id { get; }
        string Alias { get; }
        PublishedItemType ItemType { get; }
    }

    /// <summary>A property type as the published cache sees it: alias and editor.</summary>
    public class PublishedPropertyType
    {
        /// <summary>
        /// This stub keeps just the alias, editor alias and data type id; the Umbraco class also
        /// picks the value converter and converts source values.
        /// </summary>
        public PublishedPropertyType(string alias, string editorAlias, int dataTypeId)
        {
            Alias = alias;
            EditorAlias = editorAlias;
            DataTypeId = dataTypeId;
        }

        public string Alias { get; }
        public string EditorAlias { get; }
        public int DataTypeId { get; }
    }

    public interface IPublishedProperty
    {
        string Alias { get; }
        PublishedPropertyType PropertyType { get; }
        bool HasValue(string culture = null, string segment = null);
        object GetSourceValue(string culture = null, string segment = null);
        object GetValue(string culture = null, string segment = null);
    }

    public interface IPublishedElement
    {
        Guid Key { get; }
        IPublishedContentType ContentType { get; }
        IEnumerable<IPublishedProperty> Properties { get; }
        IPublishedProperty GetProperty(string alias);
    }

    public class PublishedCultureInfo
    {
        public PublishedCultureInfo(string culture, string name, DateTime date)
        {
            Culture = culture;
            Name = name;
            Date = date;
        }

        public string Culture { get; }
        public string Name { get; }
        public DateTime Date { get; }
    }

    public interface IPublishedContent : IPublishedElement
    {
        int Id { get; }
        string Name { get; }
        string UrlSegment { get; }
        int SortOrder { get; }
        int Level { get; }
        string Path { get; }
        int? TemplateId { get; }
        DateTime CreateDate { get; }
        DateTime UpdateDate { get; }
        string Url { get; }
        PublishedItemType ItemType { get; }
        IPublishedContent Parent { get; }
        IEnumerable<IPublishedContent> Children { get; }
        IReadOnlyDictionary<string, PublishedCultureInfo> Cultures { get; }
        PublishedCultureInfo GetCulture(string culture = null);
    }
}
