/*
 * Finds the first property of an Umbraco document whose string value contains a given error text.
 * The error text can first be placed into a format string. The shorter overload passes "{0}",
 * which searches for the error text exactly as given. When the document is null, the method logs a
 * debug message and returns null.
 */
using SEOChecker.Core.Extensions;
using SEOChecker.Extensions.Umbraco.Document;
using System;
using SEOChecker.Core.Providers;

namespace SEOChecker.Core.Umbraco.Parser
{
    public class PropertyValueParser
    {
        public static DocumentProperty GetPropertyAliasForError(string error, IUmbracoDocument document)
        {
            return GetPropertyAliasForError(error, "{0}", document);
        }

        public static DocumentProperty GetPropertyAliasForError(string error, string format, IUmbracoDocument document)
        {
            if (document == null)
            {
                LogProvider.Logging.AddDebug<PropertyValueParser>("SEOChecker document is null on PropertyValueParser");
                return null;
            }

            foreach (var property in document.Properties)
            {
                // The error is placed into the format before the search: format "[{0}]" with error
                // "x" looks for "[x]". Properties are checked in enumeration order, so the first
                // one that contains the text is returned.
                if (property.Value.AsString().Contains(string.Format(format, error)))
                {
                    return property;
                }
            }
            return null;
        }
    }
}
