// Stand-in for the Umbraco 8 host: the services the add-on calls (interfaces and ServiceContext).
// The implementations over the database are in Services/Implement.
using System;
using System.Collections.Generic;
using System.Globalization;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Entities;
using Umbraco.Core.Models.Membership;

namespace Umbraco.Core.Services
{
    public interface IContentService
    {
        IContent GetById(int id);
        IEnumerable<IContent> GetRootContent();
        IEnumerable<IContent> GetPagedChildren(int id, long pageIndex, int pageSize, out long totalRecords);
        int CountChildren(int parentId, string contentTypeAlias = null);
        IEnumerable<IContent> GetBlueprintsForContentTypes(params int[] contentTypeId);
        IContent Create(string name, int parentId, string contentTypeAlias, int userId = -1);
        /// <summary>
        /// Returns nothing in this stub. In Umbraco 8, Save takes a raiseEvents flag and returns an
        /// OperationResult that tells the caller whether the save went through or was cancelled.
        /// </summary>
        void Save(IContent content, int userId = -1);
        /// <summary>
        /// Returns nothing here. Umbraco 8 returns a PublishResult that says whether publishing
        /// succeeded.
        /// </summary>
        void SaveAndPublish(IContent content, string culture = "*", int userId = -1);
        void Move(IContent content, int parentId, int userId = -1);
        void MoveToRecycleBin(IContent content, int userId = -1);
        void Delete(IContent content, int userId = -1);
    }

    public interface IMediaService
    {
        IMedia GetById(int id);
        IMedia CreateMedia(string name, int parentId, string mediaTypeAlias, int userId = -1);
        void Save(IMedia media, int userId = -1);
        void MoveToRecycleBin(IMedia media, int userId = -1);
        void Delete(IMedia media, int userId = -1);
    }

    public interface IContentTypeService
    {
        IContentType Get(int id);
        IContentType Get(string alias);
        IEnumerable<IContentType> GetAll(params int[] ids);
        IEnumerable<IContentType> GetChildren(int id);
        bool HasChildren(int id);
        EntityContainer GetContainer(int containerId);
        void Save(IContentType item, int userId = -1);
    }

    public interface IDataTypeService
    {
        IDataType GetDataType(int id);
        void Save(IDataType dataType, int userId = -1);
    }

    public interface IFileService
    {
        ITemplate GetTemplate(int id);
        ITemplate GetTemplate(string alias);
        IEnumerable<ITemplate> GetTemplates(params string[] aliases);
        void SaveTemplate(ITemplate template, int userId = -1);
    }

    public interface IDomainService
    {
        IEnumerable<IDomain> GetAll(bool includeWildcards);
        void Save(IDomain domain);
    }

    public interface IPublicAccessService
    {
        PublicAccessEntry GetEntryForContent(string contentPath);
        void Save(PublicAccessEntry entry);
    }

    public interface IEntityService
    {
        IEnumerable<IEntitySlim> GetChildren(int parentId);
        IEnumerable<IEntitySlim> GetChildren(int parentId, UmbracoObjectTypes objectType);
        IEnumerable<IEntitySlim> GetRootEntities(UmbracoObjectTypes objectType);
    }

    public interface IUserService
    {
        IUser GetUserById(int id);
        IUser GetByUsername(string username);
        IUserGroup GetUserGroupByAlias(string alias);
        IEnumerable<IUserGroup> GetAllUserGroups(params int[] ids);
        void Save(IUserGroup userGroup, int[] userIds = null, bool raiseEvents = true);
    }

    public interface ILocalizedTextService
    {
        string Localize(string key, CultureInfo culture, IDictionary<string, string> tokens = null);
    }

    public interface IKeyValueService
    {
        string GetValue(string key);
        void SetValue(string key, string value);
    }

    /// <summary>The host's services, handed out by Current.Services.</summary>
    public class ServiceContext
    {
        public IContentService ContentService { get; set; }
        public IMediaService MediaService { get; set; }
        public IContentTypeService ContentTypeService { get; set; }
        public IDataTypeService DataTypeService { get; set; }
        public IFileService FileService { get; set; }
        public IDomainService DomainService { get; set; }
        public IPublicAccessService PublicAccessService { get; set; }
        public IEntityService EntityService { get; set; }
        public IUserService UserService { get; set; }
        public ILocalizedTextService TextService { get; set; }
        public IKeyValueService KeyValueService { get; set; }
    }
}
