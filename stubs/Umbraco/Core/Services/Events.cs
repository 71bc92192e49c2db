// Stand-in for the Umbraco 8 host: the services' static events, raised by the services in this
// folder when they save, publish, move, trash and delete.
using Umbraco.Core.Events;
using Umbraco.Core.Models;

namespace Umbraco.Core.Services.Implement
{
    public partial class ContentService
    {
        /// <summary>
        /// Only the events raised by the services in this folder are declared. Umbraco's services
        /// also raise events such as Deleting and Moving, which this stub lacks.
        /// </summary>
        public static event TypedEventHandler<IContentService, SaveEventArgs<IContent>> Saving;
        public static event TypedEventHandler<IContentService, SaveEventArgs<IContent>> Saved;
        public static event TypedEventHandler<IContentService, ContentPublishingEventArgs> Publishing;
        public static event TypedEventHandler<IContentService, ContentPublishedEventArgs> Published;
        public static event TypedEventHandler<IContentService, MoveEventArgs<IContent>> Moved;
        public static event TypedEventHandler<IContentService, MoveEventArgs<IContent>> Trashed;
        public static event TypedEventHandler<IContentService, DeleteEventArgs<IContent>> Deleted;
    }

    public partial class MediaService
    {
        public static event TypedEventHandler<IMediaService, SaveEventArgs<IMedia>> Saving;
        public static event TypedEventHandler<IMediaService, SaveEventArgs<IMedia>> Saved;
        public static event TypedEventHandler<IMediaService, MoveEventArgs<IMedia>> Trashed;
        public static event TypedEventHandler<IMediaService, DeleteEventArgs<IMedia>> Deleted;
    }

    public partial class DataTypeService
    {
        public static event TypedEventHandler<IDataTypeService, SaveEventArgs<IDataType>> Saved;
        public static event TypedEventHandler<IDataTypeService, DeleteEventArgs<IDataType>> Deleted;
    }

    public partial class ContentTypeService
    {
        public static event TypedEventHandler<IContentTypeService, SaveEventArgs<IContentType>> Saved;
        public static event TypedEventHandler<IContentTypeService, DeleteEventArgs<IContentType>> Deleted;
    }

    public partial class DomainService
    {
        public static event TypedEventHandler<IDomainService, SaveEventArgs<IDomain>> Saved;
        public static event TypedEventHandler<IDomainService, DeleteEventArgs<IDomain>> Deleted;
    }

    public partial class FileService
    {
        public static event TypedEventHandler<IFileService, SaveEventArgs<ITemplate>> SavedTemplate;
        public static event TypedEventHandler<IFileService, DeleteEventArgs<ITemplate>> DeletedTemplate;
    }

    public partial class PublicAccessService
    {
        public static event TypedEventHandler<IPublicAccessService, SaveEventArgs<PublicAccessEntry>> Saved;
    }
}
