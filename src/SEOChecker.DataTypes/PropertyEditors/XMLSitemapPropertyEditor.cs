/*
 * Registers the XML sitemap data editor, stored as text, with its own value wrapper; it does not
 * override the configuration editor.
 */
using SEOChecker.DataTypes.PropertyEditors.PropertyEditorWrappers;
using Umbraco.Core.Logging;
using Umbraco.Core.PropertyEditors;
using Umbraco.Core.Services;
using Umbraco.Web.PropertyEditors;

namespace SEOChecker.DataTypes.PropertyEditors
{
    [DataEditor("SEOChecker.XMLSitemap", "SEO Checker XMLSitemap", "/App_Plugins/SEOChecker/datatypes/XMLSitemapEditor/xmlsitemapeditor.html", HideLabel = true, Group = "SEO", Icon = "icon-filter-arrows", ValueType = ValueTypes.Text)]
    [PropertyEditorAssetAttribute(ClientDependency.Core.ClientDependencyType.Css, "/App_Plugins/SEOChecker/css/seochecker-propertyeditors.css")]

    public class XMLSitemapPropertyEditor : DataEditor
    {
        public XMLSitemapPropertyEditor(ILogger logger, ILocalizedTextService textService)
            : base(logger, EditorType.PropertyValue)
        {
        }

        /// <summary>
        /// Passing Attribute gives the wrapper the sitemap view, the Text value type and the
        /// HideLabel setting declared above.
        /// </summary>
        protected override IDataValueEditor CreateValueEditor()
        {
            return new XMLSitemapPropertyWrapper(Logger, Attribute);
        }
    }
}
