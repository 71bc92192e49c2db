// Stand-in for the Umbraco 8 host: reads and writes content and media items (umbracoNode,
// umbracoContent, umbracoContentVersion, umbracoDocument, umbracoDocumentVersion and
// umbracoPropertyData). One current version per item.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NPoco;
using Umbraco.Core.Models;
using Umbraco.Core.Persistence;

namespace Umbraco.Core.Services.Implement
{
    internal static class ContentStore
    {
        internal class ItemRow
        {
            public int Id { get; set; }
            public Guid Key { get; set; }
            public string Name { get; set; }
            public int ParentId { get; set; }
            public int Level { get; set; }
            public string Path { get; set; }
            public int SortOrder { get; set; }
            public bool Trashed { get; set; }
            public DateTime CreateDate { get; set; }
            public DateTime UpdateDate { get; set; }
            public int ContentTypeId { get; set; }
            public int VersionId { get; set; }
            public bool? Published { get; set; }
            public int? TemplateId { get; set; }
        }

        internal class ValueRow
        {
            public int Id { get; set; }
            public int VersionId { get; set; }
            public int PropertyTypeId { get; set; }
            public int? IntValue { get; set; }
            public decimal? DecimalValue { get; set; }
            public DateTime? DateValue { get; set; }
            public string VarcharValue { get; set; }
            public string TextValue { get; set; }

            public object Value => (object)IntValue ?? (object)DecimalValue ?? (object)DateValue ?? VarcharValue ?? TextValue;
        }

        private const string Select = "SELECT n.id AS Id, n.uniqueId AS `Key`, n.text AS Name, n.parentId AS ParentId, n.level AS Level, n.path AS Path, n.sortOrder AS SortOrder, n.trashed AS Trashed, n.createDate AS CreateDate, v.versionDate AS UpdateDate, c.contentTypeId AS ContentTypeId, v.id AS VersionId, d.published AS Published, dv.templateId AS TemplateId"
            + " FROM umbracoNode n JOIN umbracoContent c ON c.nodeId = n.id JOIN umbracoContentVersion v ON v.nodeId = n.id AND v.current = 1"
            + " LEFT JOIN umbracoDocument d ON d.nodeId = n.id LEFT JOIN umbracoDocumentVersion dv ON dv.id = v.id WHERE n.nodeObjectType = @0";

        /// <summary>The items of a kind that match the condition (parameters from @1), in tree order.</summary>
        public static List<ContentBase> Load(IDatabase db, Guid objectType, string where, params object[] args)
        {
            var rows = db.Fetch<ItemRow>(Select + (where == null ? "" : " AND " + where) + " ORDER BY n.level, n.sortOrder, n.id",
                new object[] { objectType.ToString() }.Concat(args).ToArray());
            // Rows of every language and segment are read, and each is set on the same invariant
            // property, so a later row overwrites an earlier one. Umbraco 8 keeps culture-variant
            // values apart.
            var values = rows.Count == 0 ? new List<ValueRow>()
                : db.Fetch<ValueRow>("SELECT id AS Id, versionId AS VersionId, propertyTypeId AS PropertyTypeId, intValue AS IntValue, decimalValue AS DecimalValue, dateValue AS DateValue, varcharValue AS VarcharValue, textValue AS TextValue FROM umbracoPropertyData WHERE versionId IN (@0)",
                    rows.Select(r => r.VersionId).ToList());
            var types = TypeStore.Current.ContentTypes;
            return rows.Select(row =>
            {
                var type = types.Single(t => t.Id == row.ContentTypeId);
                ContentBase item = objectType == ObjectTypes.Media
                    ? (ContentBase)new Media(row.Name, row.ParentId, type)
                    : new Content(row.Name, row.ParentId, type) { Published = row.Published == true, TemplateId = row.TemplateId };
                item.Id = row.Id;
                item.Key = row.Key;
                item.Level = row.Level;
                item.Path = row.Path;
                item.SortOrder = row.SortOrder;
                item.Trashed = row.Trashed;
                item.CreateDate = row.CreateDate;
                item.UpdateDate = row.UpdateDate;
                item.VersionId = row.VersionId;
                foreach (var value in values.Where(v => v.VersionId == row.VersionId))
                {
                    var property = item.Properties.FirstOrDefault(p => p.PropertyType.Id == value.PropertyTypeId);
                    if (property == null)
                        continue;
                    property.Id = value.Id;
                    property.SetValue(value.Value);
                }
                return item;
            }).ToList();
        }

        /// <summary>Inserts or updates the item and its property values; a document also gets its publish flag.</summary>
        public static void Save(ContentBase item, Guid objectType, bool? published)
        {
            using (var db = UmbracoDatabase.Create())
            {
                db.BeginTransaction();
                var now = DateTime.Now;
                if (item.Id == 0)
                {
                    var parentPath = item.ParentId == -1 ? "-1" : db.ExecuteScalar<string>("SELECT path FROM umbracoNode WHERE id = @0", item.ParentId);
                    item.Level = parentPath.Split(',').Length;
                    item.SortOrder = db.ExecuteScalar<int>("SELECT COUNT(*) FROM umbracoNode WHERE parentId = @0", item.ParentId);
                    db.Execute("INSERT INTO umbracoNode (uniqueId, parentId, level, path, sortOrder, trashed, text, nodeObjectType, createDate) VALUES (@0, @1, @2, '', @3, 0, @4, @5, @6)",
                        item.Key.ToString(), item.ParentId, item.Level, item.SortOrder, item.Name, objectType.ToString(), now);
                    // LAST_INSERT_ID here, and CONCAT and SUBSTRING in Move, are MySQL functions.
                    // Umbraco 8 itself runs on SQL Server or SQL Server CE.
                    item.Id = db.ExecuteScalar<int>("SELECT LAST_INSERT_ID()");
                    item.Path = parentPath + "," + item.Id;
                    item.CreateDate = now;
                    db.Execute("UPDATE umbracoNode SET path = @1 WHERE id = @0", item.Id, item.Path);
                    db.Execute("INSERT INTO umbracoContent (nodeId, contentTypeId) VALUES (@0, @1)", item.Id, item.ContentTypeId);
                    db.Execute("INSERT INTO umbracoContentVersion (nodeId, versionDate, current, text) VALUES (@0, @1, 1, @2)", item.Id, now, item.Name);
                    item.VersionId = db.ExecuteScalar<int>("SELECT LAST_INSERT_ID()");
                    if (objectType == ObjectTypes.Document)
                    {
                        db.Execute("INSERT INTO umbracoDocument (nodeId, published, edited) VALUES (@0, 0, 1)", item.Id);
                        db.Execute("INSERT INTO umbracoDocumentVersion (id, templateId, published) VALUES (@0, NULL, 0)", item.VersionId);
                    }
                }
                else
                {
                    db.Execute("UPDATE umbracoNode SET text = @1 WHERE id = @0", item.Id, item.Name);
                    // The single current version is updated in place. Umbraco 8 keeps older
                    // versions as history and can start a new version on save or publish.
                    db.Execute("UPDATE umbracoContentVersion SET versionDate = @1, text = @2 WHERE id = @0", item.VersionId, now, item.Name);
                }
                item.UpdateDate = now;

                if (item is Content content)
                {
                    if (published.HasValue)
                        content.Published = published.Value;
                    db.Execute("UPDATE umbracoDocument SET published = @1, edited = @2 WHERE nodeId = @0", item.Id, content.Published, !published.HasValue);
                    db.Execute("UPDATE umbracoDocumentVersion SET templateId = @1, published = @2 WHERE id = @0", item.VersionId, content.TemplateId, content.Published);
                }

                db.Execute("DELETE FROM umbracoPropertyData WHERE versionId = @0", item.VersionId);
                foreach (var property in item.Properties)
                {
                    var value = property.GetValue();
                    if (value == null || value is string s && s.Length == 0)
                        continue;
                    // Only the value columns are written, with no languageId or segment. Umbraco 8
                    // stores culture-variant values per language and segment in this table.
                    db.Execute("INSERT INTO umbracoPropertyData (versionId, propertyTypeId, " + ValueColumn(property.PropertyType.DbType) + ") VALUES (@0, @1, @2)",
                        item.VersionId, property.PropertyType.Id, ToColumnValue(property.PropertyType.DbType, value));
                    property.Id = db.ExecuteScalar<int>("SELECT LAST_INSERT_ID()");
                }
                db.CompleteTransaction();
            }
        }

        private static string ValueColumn(string dbType)
        {
            switch (dbType)
            {
                case "Integer": return "intValue";
                case "Decimal": return "decimalValue";
                case "Date": return "dateValue";
                case "Nvarchar": return "varcharValue";
                default: return "textValue";
            }
        }

        private static object ToColumnValue(string dbType, object value)
        {
            switch (dbType)
            {
                case "Integer": return value is bool b ? (b ? 1 : 0) : Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case "Decimal": return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case "Date": return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>Moves the item and its descendants under a new parent (or the recycle bin), and keeps the paths in step.</summary>
        public static string Move(ContentBase item, int parentId, bool trashed)
        {
            using (var db = UmbracoDatabase.Create())
            {
                db.BeginTransaction();
                var originalPath = item.Path;
                var parentPath = parentId < 0 ? "-1" + (parentId == -1 ? "" : "," + parentId) : db.ExecuteScalar<string>("SELECT path FROM umbracoNode WHERE id = @0", parentId);
                var newPath = parentPath + "," + item.Id;
                var levelChange = newPath.Split(',').Length - originalPath.Split(',').Length;
                var sortOrder = db.ExecuteScalar<int>("SELECT COUNT(*) FROM umbracoNode WHERE parentId = @0", parentId);
                db.Execute("UPDATE umbracoNode SET parentId = @1, sortOrder = @2 WHERE id = @0", item.Id, parentId, sortOrder);
                db.Execute("UPDATE umbracoNode SET path = CONCAT(@1, SUBSTRING(path, @2)), level = level + @3, trashed = @4 WHERE id = @0 OR path LIKE @5",
                    item.Id, newPath, originalPath.Length + 1, levelChange, trashed, originalPath + ",%");
                if (trashed)
                    db.Execute("UPDATE umbracoDocument SET published = 0 WHERE nodeId IN (SELECT id FROM umbracoNode WHERE path LIKE @0 OR id = @1)", newPath + ",%", item.Id);
                db.CompleteTransaction();
                item.ParentId = parentId;
                item.Path = newPath;
                item.Level += levelChange;
                item.SortOrder = sortOrder;
                item.Trashed = trashed;
                if (trashed && item is Content content)
                    content.Published = false;
                return originalPath;
            }
        }

        /// <summary>Removes the items' rows; deleted runs last, before the removal is committed.</summary>
        public static void Delete(IEnumerable<ContentBase> items, Action deleted)
        {
            using (var db = UmbracoDatabase.Create())
            {
                db.BeginTransaction();
                foreach (var item in items)
                {
                    db.Execute("DELETE FROM umbracoPropertyData WHERE versionId IN (SELECT id FROM umbracoContentVersion WHERE nodeId = @0)", item.Id);
                    db.Execute("DELETE FROM umbracoDocumentVersion WHERE id IN (SELECT id FROM umbracoContentVersion WHERE nodeId = @0)", item.Id);
                    db.Execute("DELETE FROM umbracoContentVersion WHERE nodeId = @0", item.Id);
                    db.Execute("DELETE FROM umbracoDocument WHERE nodeId = @0", item.Id);
                    db.Execute("DELETE FROM umbracoContent WHERE nodeId = @0", item.Id);
                    db.Execute("DELETE FROM umbracoAccess WHERE nodeId = @0", item.Id);
                    db.Execute("DELETE FROM umbracoDomain WHERE domainRootStructureID = @0", item.Id);
                    db.Execute("DELETE FROM umbracoNode WHERE id = @0", item.Id);
                }
                deleted();
                db.CompleteTransaction();
            }
        }
    }
}
