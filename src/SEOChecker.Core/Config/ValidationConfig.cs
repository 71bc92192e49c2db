/*
 * Validation settings; the meta description limit falls back to 160 for any stored value below 1.
 */
using System.Xml.Serialization;

namespace SEOChecker.Core.Config
{
    public class ValidationConfig
    {        
        public bool ValidateAltAttributesOnTemplate { get; set; }
        
        private int _metaDescriptionMaxLength = 160;

        public int MetaDescriptionMaxLength
        {
            // Zero or a negative number counts as unset: storing 0 or -5 reads back as 160, while
            // storing 200 reads back as 200.
            get { return _metaDescriptionMaxLength < 1 ? 160 : _metaDescriptionMaxLength; }
            set { _metaDescriptionMaxLength = value; }
        }
    }
}
