/*
 * Hooks the package into Umbraco's cache refresher mechanism. A refresh-all, a refresh or a
 * removal for any id each clears the runtime cache entry keyed ApplicationCache before the base
 * class handles the notification.
 */
using System;
using System.Collections.Generic;
using Umbraco.Core.Cache;
using Umbraco.Core.Models;

namespace SEOChecker.Core.Helpers
{
    public class CacheRefresher : CacheRefresherBase<CacheRefresher>
    {
        protected override CacheRefresher This => this;
        /// <summary>
        /// Identifies this refresher to Umbraco and must stay fixed, since cache instructions name
        /// refreshers by this id.
        /// </summary>
        public static readonly Guid UniqueId = Guid.Parse("ACE2C2DE-15F9-4514-8AC1-F3AF7AFF7439");

        public CacheRefresher(AppCaches appCaches) : base(appCaches)
        {
        }

        public override Guid RefresherUniqueId => UniqueId;

        public override string Name => "SEOChecker  cache refresher";

        public override void RefreshAll()
        {            
            AppCaches.RuntimeCache.Clear("ApplicationCache");
            base.RefreshAll();
        }

        public override void Refresh(int id)
        {
            Remove(id);
            base.Refresh(id);
        }

        public override void Remove(int id)
        {
            AppCaches.RuntimeCache.Clear("ApplicationCache");
            base.Remove(id);
        }
    }
}
