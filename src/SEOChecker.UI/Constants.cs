/*
 * Holds the property editor alias strings that UI fields are matched against.
 * PropertyEditorService compares a field's editor alias with the four SEOChecker entries to pick a
 * bundled view, while the Umbraco entries name built-in editors.
 */
namespace SEOChecker.UI
{
    using Umbraco.Core.Models.PublishedContent;

    public class Constants
    {
        /// <summary>
        /// Values are compared with string.Equals, so spelling and case must match the alias set on
        /// each field attribute exactly.
        /// </summary>
        public static class UIFields
        {

            public const string CustomField = "SEOChecker.Custom";

            public const string SEOCheckerDropDownField = "SEOChecker.DropDown";

            public const string SEOCheckerBooleanCheckBoxField = "SEOChecker.BooleanCheckBox";
            
            public const string SEOCheckerCheckBoxList = "SEOChecker.CheckBoxList";

            public const string SEOCheckerTextField = "SEOChecker.Textbox";

            public const string UmbracoLabelField = "Umbraco.Label";
            
            public const string UmbracoTextAreaField = "Umbraco.TextArea";

            public const string UmbracoContentPicker = "Umbraco.ContentPicker";

            public const string UmbracoCheckBox = "Umbraco.TrueFalse";

            public const string UmbracoCheckBoxList = "Umbraco.CheckBoxList";

            public const string UmbracoRadioList = "Umbraco.RadioButtonList";
            
            public const string UploadField = "Umbraco.UploadField";

        }

    }
}
