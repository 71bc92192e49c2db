/*
 * Converts per-language not-found page settings between a list of LanguageField and the form
 * properties the UI edits. ToUIValue builds one content-picker property per locale, labeled with
 * the culture's English name. It copies the editor's view onto the property when the property has
 * none. FromUIValue parses the posted JSON list back and keeps only the properties whose picker
 * value yields a positive node id.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using SEOChecker.Core;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Model.Configuration;
using SEOChecker.UI.Definition;
using SEOChecker.UI.Definition.Form;
using SEOChecker.UI.Helpers;

namespace SEOChecker.ValueConverters
{
    public class NotfoundSettingsConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            // Input that is not a List<LanguageField>, including null, yields an empty property
            // list.
            var collection = o as List<LanguageField>;

            List<FormProperty> allProperties = new List<FormProperty>();

            if (collection != null)
                foreach (var item in collection)
                {
                    // The CultureInfo constructor throws if the locale is not a valid culture
                    // name. The locale also serves as the property alias, which FromUIValue reads
                    // back as Locale.
                    var cultureName = new CultureInfo(item.Locale).EnglishName;
                    var p = new FormProperty
                    {
                        Alias = item.Locale,
                        Description =
                            string.Format(TranslationHelper.Localize("seoCheckerDomainSettings/notFoundPageDescription"),
                                cultureName),
                        Editor = "Umbraco.ContentPicker",
                        Label = cultureName,
                        Value = item.NotfoundNodeId.AsString()
                    };

                    var dataEditor = SingleTon<PropertyEditorResolver>.Instance.GetDataEditorByAlias(p.Editor);
                    // The value editor is fetched twice. Its view is copied only when the editor
                    // is found and the property has no view yet.
                    if (dataEditor != null && string.IsNullOrEmpty(p.View) && dataEditor.GetValueEditor() != null)
                    {
                        p.View = dataEditor.GetValueEditor().View;
                    }

                    allProperties.Add(p);
                }

            return allProperties;
        }

        public object FromUIValue(object o)
        {
            var list = new List<LanguageField>();
            // A JSON null deserializes to null and is replaced by an empty list, so no posted
            // properties gives an empty result.
            var uiformProperties = JsonConvert.DeserializeObject<List<FormProperty>>(o.AsString()) ?? new List<FormProperty>();
            foreach (var formProperty in uiformProperties)
            {
                // Takes the last comma-separated entry of the picker value as the node id.
                var notfoundNodeId = formProperty.Value.AsString().ToList().LastOrDefault().ToInt();

                // An id of zero or less drops the entry, so a cleared picker removes that locale
                // from the saved settings.
                if (notfoundNodeId > 0)
                    list.Add(new LanguageField
                    {
                        Locale = formProperty.Alias,
                        NotfoundNodeId = notfoundNodeId
                    });
            }

            return list;
        }
    }
}
