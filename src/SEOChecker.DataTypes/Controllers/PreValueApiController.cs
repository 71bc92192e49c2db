/*
 * Supplies option lists for SEO Checker configuration dropdowns, and only to authenticated
 * back-office users, because it derives from UmbracoAuthorizedApiController. Both actions take
 * every property definition from the DefinitionFactory singleton and pass it through
 * FilterSEOCheckerProperties. Each remaining property becomes a pair whose display text is "Name
 * (alias)" and whose value is the alias, sorted by display text. GetAllProperties also adds a
 * blank first entry, while GetAllImageProperties keeps only properties whose editor is one of a
 * fixed set of media editors.
 */
using System;
using SEOChecker.Core;
using SEOChecker.Core.Extensions.RepositoryExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.DataTypes.Model;
using System.Collections.Generic;
using SEOChecker.Core.Repository.Definition;
using System.Linq;
using Umbraco.Web.Mvc;
using Umbraco.Web.WebApi;

namespace SEOChecker.DataTypes.Controllers
{
    /// <summary>
    /// Places both actions under the "SEOChecker" plugin area, matching Constants.PluginName.
    /// </summary>
    [PluginController("SEOChecker")]
    public class PreValueApiController : UmbracoAuthorizedApiController
    {
        public List<NameValueModel> GetAllProperties()
        {
            var propertyDefinitions = SingleTon<DefinitionFactory>.Instance.GetAllProperties().FilterSEOCheckerProperties();

            // For example, a property named "Page Title" with alias "pageTitle" becomes Name "Page
            // Title (pageTitle)" and Value "pageTitle"; sorting uses Name, so the display name
            // decides the order before the alias does.
            var returnModels = propertyDefinitions.Select(prop => new NameValueModel
                                                                      {
                                                                          Name = string.Format("{0} ({1})", prop.PropertyName, prop.PropertyAlias), 
                                                                          Value = prop.PropertyAlias

                                                                      }).OrderBy(p => p.Name).ToList();


            // The insert runs after sorting, so the empty choice stays at index 0 whatever the
            // property names are.
            returnModels.Insert(0, new NameValueModel{Name = string.Empty, Value = string.Empty});
            
            return returnModels;
        }

        public List<NameValueModel> GetAllImageProperties()
        {
            var propertyDefinitions = SingleTon<DefinitionFactory>.Instance.GetAllProperties().FilterSEOCheckerProperties();

            var mediaAliaslist = new List<string>
                                     {
                                         "Umbraco.ImageCropper",
                                         "Umbraco.MultipleMediaPicker",
                                         "Umbraco.UploadField",
                                         "Umbraco.MediaPicker2",
                                         "Umbraco.MediaPicker",
                                         "Umbraco.MultipleMediaPicker2"
                                     };

            // Editor aliases are compared case-insensitively; a property whose editor is not in
            // the list is left out entirely.
            var returnModels = propertyDefinitions.Where(p => mediaAliaslist.Contains(p.PropertyEditorAlias, StringComparer.InvariantCultureIgnoreCase))
                .Select(prop => new NameValueModel
                                    {
                                        Name = string.Format("{0} ({1})", prop.PropertyName, prop.PropertyAlias),
                                        Value = prop.PropertyAlias

                                    }).OrderBy(p => p.Name).ToList();

            // Unlike GetAllProperties, this list gets no blank first entry.
            return returnModels;
        }
    }
}
