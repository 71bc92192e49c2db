/*
 * Exposes one node's SEO metadata to MVC views by copying values from an
 * SEOChecker.Library.MetaData instance, either one it builds from a node id or one the caller
 * passes in. Both constructors funnel into Bind, which copies the five text values into private
 * fields behind read-only properties and renders the three tag groups once as HtmlString, so Razor
 * views output their markup without encoding it.
 */
using System.Web;

namespace SEOChecker.MVC
{
    /// <summary>
    /// The wrapper for SEOChecker.Library class
    /// </summary>
    public class MetaData
    {
        #region properties

        private string title;

        public string Title
        {
            get { return title; }
        }

        private string keywords;

        public string Keywords
        {
            get { return keywords; }
        }
        private void BindKeywords(string val)
        {
            keywords = val;
        }

        private string description;
        public string Description
        {
            get { return description; }
        }

        private string robots;

        public string Robots
        {
            get { return robots; }
        }

        private string canonicalUrl;

        public string CanonicalUrl
        {
            get { return canonicalUrl; }
        }

        /// <summary>
        /// Unlike the text properties, these three have public setters, so a caller can replace
        /// them after construction.
        /// </summary>
        public HtmlString AllTags { get; set; }
        public HtmlString SearchEngineTags { get; set; }
        public HtmlString SocialTags { get; set; }
        #endregion

        #region constructors
        public MetaData(int nodeId)
        {
            //get data from SEOChecker.Library
            var mdlibrary = new SEOChecker.Library.MetaData(nodeId);
            Bind(mdlibrary);
        }

        public MetaData(SEOChecker.Library.MetaData metaData)
        {
            Bind(metaData);
        }

        #endregion
        #region data binding methods

        /// <summary>
        /// All rendering happens here at construction, so later changes to the library object do
        /// not reach this wrapper's captured strings.
        /// </summary>
        private void Bind(SEOChecker.Library.MetaData mdlibrary)
        {
            BindTitle(mdlibrary.Title);
            BindKeywords(mdlibrary.Keywords);
            BindDescription(mdlibrary.Description);
            BindRobots(mdlibrary.Robots);
            BindCanonicalUrl(mdlibrary.CanonicalUrl);
            SearchEngineTags = new HtmlString(mdlibrary.RenderSearchEngineTags());
            SocialTags = new HtmlString(mdlibrary.RenderSocialTags());
            AllTags = new HtmlString(mdlibrary.RenderTags());
        }

        private void BindTitle(string val)
        {
            title = val;
        }

        private void BindDescription(string val)
        {
            description = val;
        }

        private void BindRobots(string val)
        {
            robots = val;
        }

        private void BindCanonicalUrl(string val)
        {
            canonicalUrl = val;
        }
        #endregion
    }
}
