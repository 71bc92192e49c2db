/*
 * Wraps a stored redirect for serialization, copying its fields from RedirectInfo and resolving
 * the target document's node name for display. The RedirectInfo constructor copies the ids and
 * URLs and then calls Initialize, which looks the document up through the shared
 * UmbracoDocumentRepository instance. A lookup that fails is logged and leaves DocumentName null.
 * RedirectSavedModel is a separate set of flags describing the outcome of a save.
 */
using System.Linq;
using System.Runtime.Serialization;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Providers;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Repository.Umbraco;
using SEOChecker.Core.Umbraco.Context;

namespace SEOChecker.DataTypes.Model
{
    [DataContract]
    public class RedirectModel
    {
        public RedirectModel()
        {
        }

        /// <summary>
        /// Url takes the decoded form of the stored URL, and NiceUrl is computed from the
        /// RedirectInfo once here, so later changes to the source object are not reflected.
        /// </summary>
        public RedirectModel(RedirectInfo redirectInfo)
        {
            DocumentID = redirectInfo.DocumentID;
            NotFoundId = redirectInfo.NotFoundId;
            Url = redirectInfo.DecodedUrl;
            NiceUrl = redirectInfo.NiceUrl();
            Initialize();
        }

        /// <summary>
        /// The RedirectInfo constructor runs this; an instance made with the parameterless
        /// constructor keeps DocumentName unset until Initialize is called after DocumentID is
        /// assigned.
        /// </summary>
        internal void Initialize()
        {
            DocumentName = GetDocumentName();
        }

        private string GetDocumentName()
        {
            // Zero or negative ids mean there is no document to look up, so no repository call is
            // made.
            if (DocumentID <= 0)
            {
                return null;
            }

            try
            {
                var document = SingleTon<UmbracoDocumentRepository>.Instance.Single(DocumentID, new ContextInfo(), null, null);

                if (document != null)
                {
                    // A found document with no "@nodeName" property yields an empty string, while
                    // a missing document or a thrown exception yields null.
                    var nodeNameProperty = document.Properties.FirstOrDefault(p => p.Alias == "@nodeName");
                    return nodeNameProperty != null ? nodeNameProperty.Value.AsString() : string.Empty;
                }
            }
            catch (System.Exception ex)
            {
                LogProvider.Logging.AddError<RedirectModel>("Error selecting documentname for redirect", ex);
            }

            return null;
        }

        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "documentID")]
        public int DocumentID { get; set; }

        [DataMember(Name = "documentName")]
        public string DocumentName { get; set; }

        [DataMember(Name = "redirectUrl")]
        public string RedirectUrl { get; set; }

        /// <summary>
        /// NiceUrl and NotFoundId have private setters and are only assigned in the RedirectInfo
        /// constructor.
        /// </summary>
        [DataMember(Name = "niceUrl")]
        public string NiceUrl { get; private set; }

        [DataMember(Name = "notFoundId")]
        public int NotFoundId { get; private set; }

        [DataMember(Name = "lastReferer")]
        public string LastReferer { get; set; }

        [DataMember (Name = "timesAccessed")]
        public int TimesAccessed { get; set; }

        [DataMember(Name = "lastTimeAccessed")]
        public string LastTimeAccessed { get; set; }

        [DataMember(Name = "contentType")]
        public string ContentType { get; set; }

        [DataMember(Name = "domain")]
        public string Domain { get; set; }

        [DataMember(Name = "queryString")]
        public string QueryString { get; set; }
    }

    /// <summary>
    /// Four independent flags serialized under camel-case names; nothing here ties Valid to the
    /// other three, so whoever fills the object sets each one.
    /// </summary>
    [DataContract]
    public class RedirectSavedModel
    {
        [DataMember(Name = "valid")]
        public bool Valid { get; set; }

        [DataMember(Name = "urlInvalid")]
        public bool UrlInvalid { get; set; }

        [DataMember(Name = "redirectInvalid")]
        public bool RedirectInvalid { get; set; }

        [DataMember(Name = "redirectExists")]
        public bool RedirectExists { get; set; }
    }
}
