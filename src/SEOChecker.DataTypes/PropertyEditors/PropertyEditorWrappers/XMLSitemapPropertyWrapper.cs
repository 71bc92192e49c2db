/*
 * Converts a stored XML sitemap value between its string form and the JSON model that the sitemap
 * editor view uses, mirroring the meta-robots wrapper.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Config;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.DataTypes.Extensions;
using SEOChecker.DataTypes.Model;
using Umbraco.Core.Logging;
using Umbraco.Core.Models;
using Umbraco.Core.Models.Editors;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;
using Umbraco.Web;

namespace SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers
{
    /// <summary>
    /// Property value editor wrapper used to return internal umbraco values to the correct UI.
    /// </summary>
    public class XMLSitemapPropertyWrapper : DataValueEditor
    {
        public XMLSitemapPropertyWrapper(ILogger logger, DataEditorAttribute attribute)
            : base(attribute)
        {
        }
        
        /// <summary>
        /// Pairs settings found by the alias of the owning content type with sitemap values parsed
        /// from the stored string for the given culture and segment.
        /// </summary>
        public override object ToEditor(Property property, IDataTypeService dataTypeService, string culture = null, string segment = null)
        {
            var seoCheckerSitemapValues = new SEOCheckerXMLSitemapValues(property.GetValue(culture, segment).AsString());
            return new XMLSitemapModel(Configuration.GetDocumentTypeByAlias(property.PropertyType.GetContentType().Alias),
                seoCheckerSitemapValues);
        }
        
        public override object FromEditor(ContentPropertyData editorValue, object currentValue)
        {
            // A null posted value keeps the current value; any other value is deserialized into an
            // XMLSitemapModel and stored as an XML string.
            if (editorValue.Value == null) return currentValue;
            return
               JsonConvert.DeserializeObject<XMLSitemapModel>(ObjectExtensions.AsString(editorValue.Value)).GetValue()
                    .ToXmlString();
        }
    }
}
