// Stand-in for the Umbraco 8 host: the content, media and type models the add-on reads.
// Written from the add-on's calls; the stand-in's services fill them from the database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Umbraco.Core.Models.Entities
{
    /// <summary>
    /// Plain models with settable members that the services fill directly. A content or media item
    /// gets one property for each property type of its type and that type's compositions. Each
    /// property keeps a single value, so the culture, segment and published arguments change
    /// nothing here, unlike Umbraco, which keeps variant and published values apart.
    /// </summary>
    public interface IEntity
    {
        int Id { get; }
        Guid Key { get; }
        DateTime CreateDate { get; }
        DateTime UpdateDate { get; }
    }

    public interface IUmbracoEntity : IEntity
    {
        string Name { get; }
        int ParentId { get; }
        string Path { get; }
        int Level { get; }
        int SortOrder { get; }
        bool Trashed { get; }
    }

    public interface IEntitySlim : IUmbracoEntity
    {
        Guid NodeObjectType { get; }
    }

    /// <summary>A row of umbracoNode.</summary>
    public class EntitySlim : IEntitySlim
    {
        public int Id { get; set; }
        public Guid Key { get; set; }
        public string Name { get; set; }
        public int ParentId { get; set; }
        public string Path { get; set; }
        public int Level { get; set; }
        public int SortOrder { get; set; }
        public bool Trashed { get; set; }
        public Guid NodeObjectType { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}

namespace Umbraco.Core.Models
{
    using Umbraco.Core.Models.Entities;

    public enum UmbracoObjectTypes
    {
        Document,
        Media,
        DocumentType,
        MediaType,
        DataType,
        Template,
        DocumentTypeContainer,
        DataTypeContainer,
        MediaTypeContainer,
        DocumentBlueprint
    }

    /// <summary>A property type of a content type (a row of cmsPropertyType).</summary>
    public class PropertyType
    {
        public int Id { get; set; }
        public string Alias { get; set; }
        public string Name { get; set; }
        public int DataTypeId { get; set; }
        public string PropertyEditorAlias { get; set; }
        public int ContentTypeId { get; set; }
        public int SortOrder { get; set; }
        /// <summary>The data type's storage: Integer, Decimal, Date, Nvarchar or Ntext.</summary>
        internal string DbType { get; set; }
    }

    /// <summary>A property of a content item with its value (a row of umbracoPropertyData).</summary>
    public class Property
    {
        public Property(PropertyType propertyType)
        {
            PropertyType = propertyType;
        }

        public int Id { get; set; }
        public string Alias => PropertyType.Alias;
        public PropertyType PropertyType { get; }
        private object _value;

        /// <summary>
        /// Culture and segment are ignored and one value is kept, whereas Umbraco stores a value
        /// per culture and segment, for both the edited and the published version.
        /// </summary>
        public object GetValue(string culture = null, string segment = null) => _value;

        public void SetValue(object value, string culture = null, string segment = null) => _value = value;
    }

    public class PropertyCollection : IEnumerable<Property>
    {
        private readonly List<Property> _properties = new List<Property>();

        public Property this[string alias] => _properties.FirstOrDefault(p => string.Equals(p.Alias, alias, StringComparison.OrdinalIgnoreCase));

        public bool Contains(string alias) => this[alias] != null;

        public void Add(Property property) => _properties.Add(property);

        public int Count => _properties.Count;

        public IEnumerator<Property> GetEnumerator() => _properties.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IContentTypeBase : IUmbracoEntity
    {
        string Alias { get; }
        string Icon { get; }
        IEnumerable<PropertyType> PropertyTypes { get; }
        IEnumerable<PropertyType> CompositionPropertyTypes { get; }
        IEnumerable<string> CompositionAliases();
    }

    public interface ISimpleContentType
    {
        int Id { get; }
        string Alias { get; }
        string Name { get; }
    }

    public interface IContentType : IContentTypeBase, ISimpleContentType
    {
        new int Id { get; }
        new string Alias { get; }
        new string Name { get; }
        IEnumerable<ITemplate> AllowedTemplates { get; }
        ITemplate DefaultTemplate { get; }
    }

    public interface IMediaType : IContentTypeBase
    {
    }

    public interface IContentBase : IUmbracoEntity
    {
        int ContentTypeId { get; }
        PropertyCollection Properties { get; }
        bool HasProperty(string propertyTypeAlias);
        object GetValue(string propertyTypeAlias, string culture = null, string segment = null, bool published = false);
        void SetValue(string propertyTypeAlias, object value, string culture = null, string segment = null);
    }

    public interface IContent : IContentBase
    {
        ISimpleContentType ContentType { get; }
        int? TemplateId { get; set; }
        bool Published { get; }
        IEnumerable<string> PublishedCultures { get; }
        string GetPublishName(string culture);
        new string Name { get; set; }
    }

    public interface IMedia : IContentBase
    {
        ISimpleContentType ContentType { get; }
        new string Name { get; set; }
    }

    /// <summary>Content or media item: node row, type and current property values.</summary>
    public abstract class ContentBase : IContentBase
    {
        protected ContentBase(IContentTypeComposition contentType)
        {
            ContentTypeComposition = contentType;
            Properties = new PropertyCollection();
            foreach (var propertyType in contentType.CompositionPropertyTypes)
                Properties.Add(new Property(propertyType));
        }

        internal IContentTypeComposition ContentTypeComposition { get; }
        internal int VersionId { get; set; }
        public int Id { get; set; }
        public Guid Key { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public int ParentId { get; set; } = -1;
        public string Path { get; set; }
        public int Level { get; set; }
        public int SortOrder { get; set; }
        public bool Trashed { get; set; }
        public DateTime CreateDate { get; set; } = DateTime.Now;
        public DateTime UpdateDate { get; set; } = DateTime.Now;
        public int ContentTypeId => ContentTypeComposition.Id;
        public ISimpleContentType ContentType => ContentTypeComposition;
        public PropertyCollection Properties { get; }

        public bool HasProperty(string propertyTypeAlias) => Properties.Contains(propertyTypeAlias);

        /// <summary>
        /// The published flag is ignored, so the current value always comes back; in Umbraco,
        /// passing true gives the value as last published.
        /// </summary>
        public object GetValue(string propertyTypeAlias, string culture = null, string segment = null, bool published = false)
            => Properties[propertyTypeAlias]?.GetValue(culture, segment);

        public void SetValue(string propertyTypeAlias, object value, string culture = null, string segment = null)
        {
            var property = Properties[propertyTypeAlias];
            if (property == null)
                throw new InvalidOperationException($"No property type exists with alias {propertyTypeAlias}.");
            property.SetValue(value, culture, segment);
        }
    }

    public interface IContentTypeComposition : ISimpleContentType
    {
        IEnumerable<PropertyType> CompositionPropertyTypes { get; }
    }

    public class Content : ContentBase, IContent
    {
        public Content(string name, int parentId, IContentType contentType) : base((IContentTypeComposition)contentType)
        {
            Name = name;
            ParentId = parentId;
            TemplateId = contentType.DefaultTemplate?.Id;
        }

        public int? TemplateId { get; set; }
        public bool Published { get; set; }
        /// <summary>
        /// Always empty in this stub, and GetPublishName gives the current name for any culture,
        /// whereas Umbraco lists the published cultures and gives the name each was published
        /// under.
        /// </summary>
        public IEnumerable<string> PublishedCultures => Enumerable.Empty<string>();
        public string GetPublishName(string culture) => Name;
    }

    public class Media : ContentBase, IMedia
    {
        public Media(string name, int parentId, IMediaType mediaType) : base((IContentTypeComposition)mediaType)
        {
            Name = name;
            ParentId = parentId;
        }
    }

    /// <summary>A document or media type (cmsContentType, with its property types and parents).</summary>
    public class ContentType : IContentType, IMediaType, IContentTypeComposition
    {
        public int Id { get; set; }
        public Guid Key { get; set; } = Guid.NewGuid();
        public string Alias { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public int ParentId { get; set; } = -1;
        public string Path { get; set; }
        public int Level { get; set; }
        public int SortOrder { get; set; }
        public bool Trashed => false;
        public DateTime CreateDate { get; set; } = DateTime.Now;
        public DateTime UpdateDate { get; set; } = DateTime.Now;
        public List<PropertyType> OwnPropertyTypes { get; } = new List<PropertyType>();
        public List<ContentType> Compositions { get; } = new List<ContentType>();
        public List<ITemplate> Templates { get; } = new List<ITemplate>();
        public ITemplate DefaultTemplate { get; set; }

        public IEnumerable<PropertyType> PropertyTypes => OwnPropertyTypes;

        public IEnumerable<PropertyType> CompositionPropertyTypes
            => OwnPropertyTypes.Concat(Compositions.SelectMany(c => c.CompositionPropertyTypes));

        public IEnumerable<string> CompositionAliases() => Compositions.Select(c => c.Alias);

        public IEnumerable<ITemplate> AllowedTemplates => Templates;

        internal bool IsMediaType { get; set; }
    }

    public interface IDataType : IUmbracoEntity
    {
        string EditorAlias { get; }
        object Configuration { get; set; }
    }

    public class DataType : IDataType
    {
        public int Id { get; set; }
        public Guid Key { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public int ParentId { get; set; } = -1;
        public string Path { get; set; }
        public int Level { get; set; }
        public int SortOrder { get; set; }
        public bool Trashed => false;
        public DateTime CreateDate { get; set; } = DateTime.Now;
        public DateTime UpdateDate { get; set; } = DateTime.Now;
        public string EditorAlias { get; set; }
        public object Configuration { get; set; }
        internal string DbType { get; set; }
    }

    public interface ITemplate
    {
        int Id { get; }
        string Alias { get; }
        string Name { get; }
    }

    public class Template : ITemplate
    {
        public int Id { get; set; }
        public string Alias { get; set; }
        public string Name { get; set; }
    }

    public interface IDomain
    {
        int Id { get; }
        string DomainName { get; }
        int? RootContentId { get; }
        string LanguageIsoCode { get; }
    }

    public class UmbracoDomain : IDomain
    {
        public int Id { get; set; }
        public string DomainName { get; set; }
        public int? RootContentId { get; set; }
        public string LanguageIsoCode { get; set; }
    }

    /// <summary>Public access rule of a protected page (umbracoAccess).</summary>
    public class PublicAccessEntry
    {
        public int ProtectedNodeId { get; set; }
        public int LoginNodeId { get; set; }
        public int NoAccessNodeId { get; set; }
    }

    /// <summary>A folder of document types.</summary>
    public class EntityContainer
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ParentId { get; set; }
    }
}

namespace Umbraco.Core.Models.Membership
{
    public interface IReadOnlyUserGroup
    {
        int Id { get; }
        string Alias { get; }
        string Name { get; }
        IEnumerable<string> AllowedSections { get; }
    }

    public interface IUserGroup : IReadOnlyUserGroup
    {
        void AddAllowedSection(string sectionAlias);
    }

    public class UserGroup : IUserGroup
    {
        private readonly List<string> _sections = new List<string>();

        public int Id { get; set; }
        public string Alias { get; set; }
        public string Name { get; set; }
        public IEnumerable<string> AllowedSections => _sections;

        public void AddAllowedSection(string sectionAlias)
        {
            if (!_sections.Contains(sectionAlias))
                _sections.Add(sectionAlias);
        }
    }

    public interface IUser
    {
        int Id { get; }
        string Name { get; }
        string Username { get; }
        string Email { get; }
        IEnumerable<IReadOnlyUserGroup> Groups { get; }
        IEnumerable<string> AllowedSections { get; }
    }

    public class User : IUser
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public List<IReadOnlyUserGroup> UserGroups { get; } = new List<IReadOnlyUserGroup>();
        public IEnumerable<IReadOnlyUserGroup> Groups => UserGroups;
        public IEnumerable<string> AllowedSections => UserGroups.SelectMany(g => g.AllowedSections).Distinct();
    }
}

namespace Umbraco.Core.Models.Editors
{
    /// <summary>The value posted by the back office for one property.</summary>
    public class ContentPropertyData
    {
        public ContentPropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}

namespace Umbraco.Core.Models.Sections
{
    public interface ISection
    {
        string Alias { get; }
        string Name { get; }
    }
}

namespace Umbraco.Core.Dashboards
{
    public interface IAccessRule
    {
        AccessRuleType Type { get; }
        string Value { get; }
    }

    public enum AccessRuleType
    {
        Grant,
        Deny,
        GrantBySection
    }

    public interface IDashboard
    {
        string Alias { get; }
        string[] Sections { get; }
        string View { get; }
        IAccessRule[] AccessRules { get; }
    }
}
