/*
 * Holds one row of the not-found and redirect table as a mutable object. Its Url is kept in
 * encoded form once EncodeUrl has run, and DecodedUrl decodes it again on every read. A private
 * flag lets encoding happen at most once per instance, so formatting the same object several times
 * before a save does not encode it twice.
 */
using SEOChecker.Core.Entities;
using SEOChecker.Core.Helpers;
using System;

namespace SEOChecker.Core.Repository.Redirects
{
    public class RedirectInfo
    {
        public RedirectInfo(int notFoundId)
        {
            this.NotFoundId = notFoundId;
        }

        public void EncodeUrl()
        {
            if (!this.Encoded)
            {
                this.Url = UrlHelper.UrlEncode(this.Url);
                // After encoding, %27 is turned back into a literal apostrophe, so stored Urls
                // keep quotes unescaped.
                this.Url = this.Url.Replace("%27", "'");
                this.Encoded = true;
            }
        }

        public string Url { get; set; }

        public string DecodedUrl { get { return UrlHelper.UrlDecode(this.Url); } }

        public int DocumentID { get; set; }

        public string RedirectUrl { get; set; }

        public int NotFoundId { get; private set; }

        public string LastReferer { get; set; }

        public int TimesAccessed { get; set; }

        public DateTime LastTimeAccessed { get; set; }

        public ContentTypeEnum ContentType { get; set; }

        public string Domain { get; set; }

        public bool WildCard { get; set; }

        public bool Ignore { get; set; }

        private bool Encoded { get; set; }

        public string QueryString{ get; set; }
    }
}
