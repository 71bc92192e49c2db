/*
 * Holds the Open Graph and Twitter titles, descriptions and image of a page, and converts them to
 * and from a small XML document. ToXmlString writes one element per property. The string
 * constructor reads the same element names back with SelectSingleValue. The image is stored as
 * MediaInfo JSON inside its element.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Model;
using System;
using System.Xml.Linq;

namespace SEOChecker.Core.DataTypeValues
{
    /// <summary>
    /// Stored value of the Social property editor. The social image is kept as its JSON.
    /// </summary>
    public class SEOCheckerSocialValues
    {
        public SEOCheckerSocialValues()
        {
        }

        /// <summary>
        /// Null, empty or malformed input leaves the values unset.
        /// </summary>
        public SEOCheckerSocialValues(string xmlString)
        {
            // Any failure, in parsing the XML or the image JSON, is swallowed. Values assigned
            // before it stay set: if only the socialImage JSON is malformed, the four texts are
            // kept and SocialImage stays null.
            try
            {
                if (!String.IsNullOrEmpty(xmlString))
                {
                    XDocument doc = XDocument.Parse(xmlString);
                    OGTitle = doc.SelectSingleValue("ogTitle");
                    OGDescription = doc.SelectSingleValue("ogDescription");
                    TwitterTitle = doc.SelectSingleValue("twitterTitle");
                    TwitterDescription = doc.SelectSingleValue("twitterDescription");
                    var image = doc.SelectSingleValue("socialImage");
                    // A blank element gives a null image, not an empty MediaInfo.
                    SocialImage = image.IsNullOrWhiteSpace() ? null : JsonConvert.DeserializeObject<MediaInfo>(image);
                }
            }
            catch
            {
                // ignored
            }
        }

        public string ToXmlString()
        {
            var root = new XElement("SEOCheckerSocialValues");
            root.Add(new XElement("ogTitle", OGTitle));
            root.Add(new XElement("ogDescription", OGDescription));
            root.Add(new XElement("twitterTitle", TwitterTitle));
            root.Add(new XElement("twitterDescription", TwitterDescription));
            // An image whose Id is 0 is written as an empty element, so it reads back as null.
            root.Add(new XElement("socialImage", SocialImage == null || SocialImage.Id == 0 ? string.Empty : JsonConvert.SerializeObject(SocialImage)));
            return new XDocument(root).ToString();
        }

        public string OGTitle { get; set; }
        public string OGDescription { get; set; }
        public string TwitterTitle { get; set; }
        public string TwitterDescription { get; set; }
        public MediaInfo SocialImage { get; set; }
    }
}
