/*
 * Converts the stored value of properties using the "SEOChecker" editor into an MVC MetaData
 * object. Umbraco asks IsConverter which properties to claim, then ConvertSourceToIntermediate
 * parses the raw source and builds library metadata for the owning element's key and culture.
 */
using SEOChecker.Core.DataTypeValues;
using SEOChecker.Core.Extensions;
using SEOChecker.Library;
using SEOChecker.MVC;
using System;
using Umbraco.Core;
using Umbraco.Core.Models.PublishedContent;
using Umbraco.Core.PropertyEditors;

namespace SEOChecker.PropertyEditorConverters
{
    /// <summary>
    /// Returns a MetaData for the current node
    /// </summary>
    public class SEOCheckerMetadataConverter : PropertyValueConverterBase
    {
        public override bool IsConverter(PublishedPropertyType propertyType)
            => propertyType.EditorAlias.InvariantEquals("SEOChecker");

        public override Type GetPropertyValueType(PublishedPropertyType propertyType)
            => typeof(MVC.MetaData);
        

        public override PropertyCacheLevel GetPropertyCacheLevel(PublishedPropertyType propertyType)
        {
            // Element level ties the converted metadata to the owning element's cache.
            return PropertyCacheLevel.Element;
        }

        public override object ConvertSourceToIntermediate(IPublishedElement owner, PublishedPropertyType propertyType, object source, bool preview)
        {
            var value = new SEOCheckerValues(source.AsString());
            // The lookup uses the owner's key and the culture parsed from the stored value.
            var metaData = new Library.MetaData(owner.Key, value.Culture, null);

            return new MVC.MetaData(metaData.Current);
        }
    }
}
