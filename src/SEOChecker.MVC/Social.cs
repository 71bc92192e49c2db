using System.Web;

namespace SEOChecker.MVC
{
    /// <summary>
    /// Describes social meta data, which does not have seo strength, but improves user engagement with the page.
    /// </summary>
    public class Social
    {
        /// <summary>
		/// Gets or sets the Facebook app id this <see cref="Social"/> renders.
        /// </summary>
        public string FaceBookAppId { get; set; }

        /// <summary>
        /// Gets or sets the Facebook Open Graph title this <see cref="Social"/> renders.
        /// </summary>
        public string OGTitle { get; set; }

        /// <summary>
        /// Gets or sets the Facebook Open Graph description this <see cref="Social"/> renders.
        /// </summary>
        public IHtmlString OGDescription { get; set; }

        /// <summary>
        /// Gets or sets the Facebook image this <see cref="Social"/> renders.
        /// </summary>
        public string FacebookImage { get; set; }

        /// <summary>
        /// Gets or sets the Facebook url this <see cref="Social"/> renders.
        /// </summary>
        public string FacebookUrl { get; set; }

        /// <summary>
        /// Gets or sets the Twitter site this <see cref="Social"/> renders.
        /// </summary>
        public string TwitterSite { get; set; }

        /// <summary>
        /// Gets or sets the Twitter card type this <see cref="Social"/> renders.
        /// </summary>
        public string TwitterCardType { get; set; }

        /// <summary>
        /// Gets or sets the Twitter title this <see cref="Social"/> renders.
        /// </summary>
        public string TwitterTitle { get; set; }

        /// <summary>
        /// Gets or sets the Twitter description this <see cref="Social"/> renders.
        /// </summary>
        public IHtmlString TwitterDescription { get; set; }

        /// <summary>
        /// Gets or sets the Twitter image this <see cref="Social"/> renders.
        /// </summary>
        public string TwitterImage { get; set; }
    }
}
