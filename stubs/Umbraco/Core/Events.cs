// Stand-in for the Umbraco 8 host: the event argument types the services raise.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umbraco.Core.Events
{
    public delegate void TypedEventHandler<in TSender, in TEventArgs>(TSender sender, TEventArgs e);

    public class CancellableEventArgs : EventArgs
    {
        /// <summary>
        /// Cancel can always be set here, while Umbraco's CancellableEventArgs throws when its
        /// event cannot be cancelled.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public class SaveEventArgs<TEntity> : CancellableEventArgs
    {
        public SaveEventArgs(IEnumerable<TEntity> entities)
        {
            SavedEntities = entities.ToList();
        }

        public SaveEventArgs(TEntity entity) : this(new[] { entity })
        {
        }

        public IEnumerable<TEntity> SavedEntities { get; }
    }

    public class DeleteEventArgs<TEntity> : CancellableEventArgs
    {
        public DeleteEventArgs(IEnumerable<TEntity> entities)
        {
            DeletedEntities = entities.ToList();
        }

        public DeleteEventArgs(TEntity entity) : this(new[] { entity })
        {
        }

        public IEnumerable<TEntity> DeletedEntities { get; }
    }

    public class MoveEventInfo<TEntity>
    {
        public MoveEventInfo(TEntity entity, string originalPath, int newParentId)
        {
            Entity = entity;
            OriginalPath = originalPath;
            NewParentId = newParentId;
        }

        public TEntity Entity { get; }
        public string OriginalPath { get; }
        public int NewParentId { get; }
    }

    public class MoveEventArgs<TEntity> : CancellableEventArgs
    {
        public MoveEventArgs(params MoveEventInfo<TEntity>[] moveInfo)
        {
            MoveInfoCollection = moveInfo;
        }

        public IEnumerable<MoveEventInfo<TEntity>> MoveInfoCollection { get; }
    }

    public class ContentPublishingEventArgs : CancellableEventArgs
    {
        public ContentPublishingEventArgs(IEnumerable<Models.IContent> entities)
        {
            PublishedEntities = entities.ToList();
        }

        public IEnumerable<Models.IContent> PublishedEntities { get; }
    }

    public class ContentPublishedEventArgs : EventArgs
    {
        public ContentPublishedEventArgs(IEnumerable<Models.IContent> entities)
        {
            PublishedEntities = entities.ToList();
        }

        public IEnumerable<Models.IContent> PublishedEntities { get; }
    }
}
