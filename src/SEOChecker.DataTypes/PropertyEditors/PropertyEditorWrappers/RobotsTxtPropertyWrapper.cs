/*
 * Converts a stored meta-robots value between its string form and the JSON model that the robots
 * editor view works with.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Config;
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.DataTypes.Extensions;
using SEOChecker.DataTypes.Model;
using SEOChecker.Extensions.Umbraco.Document;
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
    public class RobotsTxtPropertyWrapper : DataValueEditor
    {
        private readonly ILogger _logger;

        public RobotsTxtPropertyWrapper(ILogger logger, DataEditorAttribute attribute)
            : base(attribute)
        {
            _logger = logger;
        }
        
        /// <summary>
        /// Builds the editor model from two sources: settings looked up by the alias of the content
        /// type that owns the property, and values parsed from the stored string for the given
        /// culture and segment.
        /// </summary>
        public override object ToEditor(Property property, IDataTypeService dataTypeService, string culture = null, string segment = null)
        {
            var seoCheckerMetaRobotValues = new SEOCheckerMetaRobotValues(property.GetValue(culture, segment).AsString());
            return new RobotsTxtModel(Configuration.GetDocumentTypeByAlias(property.PropertyType.GetContentType().Alias),
                seoCheckerMetaRobotValues);
        }
        
        /// <summary>
        /// A null posted value keeps the current stored value; otherwise the posted JSON becomes a
        /// RobotsTxtModel whose values are saved as the string ToXmlString produces.
        /// </summary>
        public override object FromEditor(ContentPropertyData editorValue, object currentValue)
        {
            if (editorValue.Value == null) return currentValue;
            return
               JsonConvert.DeserializeObject<RobotsTxtModel>(ObjectExtensions.AsString(editorValue.Value)).GetValue()
                    .ToXmlString();
        }
    }
}
