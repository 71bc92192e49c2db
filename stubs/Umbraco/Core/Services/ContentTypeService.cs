// Stand-in for the Umbraco 8 host: document, media and data types, templates and their folders,
// read from the database and kept in memory until one of them is saved.
using System;
using System.Collections.Generic;
using System.Linq;
using NPoco;
using Umbraco.Core.Events;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Entities;
using Umbraco.Core.Persistence;
using Umbraco.Core.PropertyEditors;

namespace Umbraco.Core.Services.Implement
{
    /// <summary>All types of the site, loaded once and dropped when a type, data type or template is saved.</summary>
    internal static class TypeStore
    {
        private static readonly object Lock = new object();
        private static Types _types;

        internal class Types
        {
            public List<ContentType> ContentTypes = new List<ContentType>();
            public Dictionary<int, DataType> DataTypes = new Dictionary<int, DataType>();
            public List<Template> Templates = new List<Template>();
        }

        private class TypeRow
        {
            public int Id { get; set; }
            public Guid Key { get; set; }
            public string Name { get; set; }
            public int ParentId { get; set; }
            public string Path { get; set; }
            public int Level { get; set; }
            public int SortOrder { get; set; }
            public Guid ObjectType { get; set; }
            public string Alias { get; set; }
            public string Icon { get; set; }
        }

        private class PropertyTypeRow
        {
            public int Id { get; set; }
            public string Alias { get; set; }
            public string Name { get; set; }
            public int DataTypeId { get; set; }
            public int ContentTypeId { get; set; }
            public int SortOrder { get; set; }
            public string EditorAlias { get; set; }
            public string DbType { get; set; }
        }

        private class DataTypeRow
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string EditorAlias { get; set; }
            public string DbType { get; set; }
            public string Config { get; set; }
        }

        private class PairRow
        {
            public int A { get; set; }
            public int B { get; set; }
            public bool IsDefault { get; set; }
        }

        public static Types Current
        {
            get
            {
                lock (Lock)
                    return _types ?? (_types = Load());
            }
        }

        public static void Reset()
        {
            lock (Lock)
                _types = null;
        }

        private static Types Load()
        {
            var types = new Types();
            using (var db = UmbracoDatabase.Create())
            {
                types.Templates = db.Fetch<Template>("SELECT n.id AS Id, t.alias AS Alias, n.text AS Name FROM cmsTemplate t JOIN umbracoNode n ON n.id = t.nodeId");
                foreach (var row in db.Fetch<DataTypeRow>("SELECT n.id AS Id, n.text AS Name, d.propertyEditorAlias AS EditorAlias, d.dbType AS DbType, d.config AS Config FROM umbracoDataType d JOIN umbracoNode n ON n.id = d.nodeId"))
                {
                    var editor = Umbraco.Web.Composing.Current.DataEditors.FirstOrDefault(e => e.Alias == row.EditorAlias);
                    types.DataTypes[row.Id] = new DataType
                    {
                        Id = row.Id,
                        Name = row.Name,
                        EditorAlias = row.EditorAlias,
                        DbType = row.DbType,
                        Configuration = editor == null ? (object)row.Config : editor.GetConfigurationEditor().FromDatabase(row.Config)
                    };
                }
                var propertyTypes = db.Fetch<PropertyTypeRow>("SELECT p.id AS Id, p.Alias, p.Name, p.dataTypeId AS DataTypeId, p.contentTypeId AS ContentTypeId, p.sortOrder AS SortOrder, d.propertyEditorAlias AS EditorAlias, d.dbType AS DbType FROM cmsPropertyType p JOIN umbracoDataType d ON d.nodeId = p.dataTypeId ORDER BY p.sortOrder, p.id");
                foreach (var row in db.Fetch<TypeRow>("SELECT n.id AS Id, n.uniqueId AS `Key`, n.text AS Name, n.parentId AS ParentId, n.path AS Path, n.level AS Level, n.sortOrder AS SortOrder, n.nodeObjectType AS ObjectType, c.alias AS Alias, c.icon AS Icon FROM cmsContentType c JOIN umbracoNode n ON n.id = c.nodeId ORDER BY n.sortOrder, n.id"))
                {
                    var contentType = new ContentType
                    {
                        Id = row.Id, Key = row.Key, Name = row.Name, ParentId = row.ParentId, Path = row.Path, Level = row.Level,
                        SortOrder = row.SortOrder, Alias = row.Alias, Icon = row.Icon, IsMediaType = row.ObjectType == ObjectTypes.MediaType
                    };
                    contentType.OwnPropertyTypes.AddRange(propertyTypes.Where(p => p.ContentTypeId == row.Id).Select(p => new PropertyType
                    {
                        Id = p.Id, Alias = p.Alias, Name = p.Name, DataTypeId = p.DataTypeId, ContentTypeId = p.ContentTypeId,
                        SortOrder = p.SortOrder, PropertyEditorAlias = p.EditorAlias, DbType = p.DbType
                    }));
                    types.ContentTypes.Add(contentType);
                }
                foreach (var pair in db.Fetch<PairRow>("SELECT parentContentTypeId AS A, childContentTypeId AS B FROM cmsContentType2ContentType"))
                    types.ContentTypes.Single(t => t.Id == pair.B).Compositions.Add(types.ContentTypes.Single(t => t.Id == pair.A));
                foreach (var pair in db.Fetch<PairRow>("SELECT contentTypeNodeId AS A, templateNodeId AS B, IsDefault FROM cmsDocumentType"))
                {
                    var contentType = types.ContentTypes.Single(t => t.Id == pair.A);
                    var template = types.Templates.Single(t => t.Id == pair.B);
                    contentType.Templates.Add(template);
                    if (pair.IsDefault)
                        contentType.DefaultTemplate = template;
                }
            }
            return types;
        }
    }

    public partial class ContentTypeService : IContentTypeService
    {
        private static IEnumerable<ContentType> DocumentTypes => TypeStore.Current.ContentTypes.Where(t => !t.IsMediaType);

        public IContentType Get(int id) => DocumentTypes.FirstOrDefault(t => t.Id == id);

        public IContentType Get(string alias) => DocumentTypes.FirstOrDefault(t => string.Equals(t.Alias, alias, StringComparison.InvariantCultureIgnoreCase));

        public IEnumerable<IContentType> GetAll(params int[] ids) => DocumentTypes.Where(t => ids.Length == 0 || ids.Contains(t.Id)).ToList();

        public IEnumerable<IContentType> GetChildren(int id) => DocumentTypes.Where(t => t.ParentId == id).ToList();

        public bool HasChildren(int id) => DocumentTypes.Any(t => t.ParentId == id);

        public EntityContainer GetContainer(int containerId)
        {
            using (var db = UmbracoDatabase.Create())
                return db.Fetch<EntityContainer>("SELECT id AS Id, text AS Name, parentId AS ParentId FROM umbracoNode WHERE id = @0 AND nodeObjectType = @1",
                    containerId, ObjectTypes.DocumentTypeContainer.ToString()).FirstOrDefault();
        }

        /// <summary>Saves the type's name, alias and icon.</summary>
        public void Save(IContentType item, int userId = -1)
        {
            using (var db = UmbracoDatabase.Create())
            {
                // Only name, alias and icon are written, and no Saving event comes first. Umbraco
                // 8's Save raises a cancellable Saving event and also stores property types,
                // groups, compositions and allowed templates.
                db.Execute("UPDATE umbracoNode SET text = @1 WHERE id = @0", item.Id, item.Name);
                db.Execute("UPDATE cmsContentType SET alias = @1, icon = @2 WHERE nodeId = @0", item.Id, item.Alias, item.Icon);
            }
            TypeStore.Reset();
            Saved?.Invoke(this, new SaveEventArgs<IContentType>(item));
        }

        /// <summary>
        /// Media types are looked up by a static method on this class. Umbraco 8 serves them
        /// through IMediaTypeService.
        /// </summary>
        public static IMediaType GetMediaType(string alias) => TypeStore.Current.ContentTypes.FirstOrDefault(t => t.IsMediaType && t.Alias == alias);
    }

    public partial class DataTypeService : IDataTypeService
    {
        public IDataType GetDataType(int id) => TypeStore.Current.DataTypes.TryGetValue(id, out var dataType) ? dataType : null;

        /// <summary>Saves the name and the configuration, as its editor's configuration editor stores it.</summary>
        public void Save(IDataType dataType, int userId = -1)
        {
            var editor = Umbraco.Web.Composing.Current.DataEditors.FirstOrDefault(e => e.Alias == dataType.EditorAlias);
            var config = dataType.Configuration as string ?? editor?.GetConfigurationEditor().ToDatabase(dataType.Configuration);
            using (var db = UmbracoDatabase.Create())
            {
                // Only name and configuration are written, and no Saving event comes first.
                // Umbraco 8 raises a cancellable Saving event and also saves the editor alias and
                // database type.
                db.Execute("UPDATE umbracoNode SET text = @1 WHERE id = @0", dataType.Id, dataType.Name);
                db.Execute("UPDATE umbracoDataType SET config = @1 WHERE nodeId = @0", dataType.Id, config);
            }
            TypeStore.Reset();
            Saved?.Invoke(this, new SaveEventArgs<IDataType>(dataType));
        }
    }

    public partial class FileService : IFileService
    {
        public ITemplate GetTemplate(int id) => TypeStore.Current.Templates.FirstOrDefault(t => t.Id == id);

        public ITemplate GetTemplate(string alias) => TypeStore.Current.Templates.FirstOrDefault(t => string.Equals(t.Alias, alias, StringComparison.InvariantCultureIgnoreCase));

        public IEnumerable<ITemplate> GetTemplates(params string[] aliases)
            => TypeStore.Current.Templates.Where(t => aliases.Length == 0 || aliases.Contains(t.Alias)).ToList();

        public void SaveTemplate(ITemplate template, int userId = -1)
        {
            using (var db = UmbracoDatabase.Create())
            {
                // Only name and alias are written. Umbraco 8's SaveTemplate also saves the
                // template's markup to its view file and records its master template.
                db.Execute("UPDATE umbracoNode SET text = @1 WHERE id = @0", template.Id, template.Name);
                db.Execute("UPDATE cmsTemplate SET alias = @1 WHERE nodeId = @0", template.Id, template.Alias);
            }
            TypeStore.Reset();
            SavedTemplate?.Invoke(this, new SaveEventArgs<ITemplate>(template));
        }
    }

    public class EntityService : IEntityService
    {
        private static IEnumerable<IEntitySlim> Query(string where, params object[] args)
        {
            // The node's uniqueId and nodeObjectType are not read, so the entities do not get the
            // key and object type that Umbraco 8 fills in from the database.
            using (var db = UmbracoDatabase.Create())
                return db.Fetch<EntitySlim>("SELECT id AS Id, text AS Name, parentId AS ParentId, path AS Path, level AS Level, sortOrder AS SortOrder, trashed AS Trashed, createDate AS CreateDate FROM umbracoNode WHERE " + where + " ORDER BY sortOrder, id", args);
        }

        public IEnumerable<IEntitySlim> GetChildren(int parentId) => Query("parentId = @0", parentId);

        public IEnumerable<IEntitySlim> GetChildren(int parentId, UmbracoObjectTypes objectType)
            => Query("parentId = @0 AND nodeObjectType = @1", parentId, ObjectTypes.Of(objectType).ToString());

        public IEnumerable<IEntitySlim> GetRootEntities(UmbracoObjectTypes objectType)
            => Query("parentId = -1 AND nodeObjectType = @0", ObjectTypes.Of(objectType).ToString());
    }
}
