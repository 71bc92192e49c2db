/*
 * Builds the option list for a day-picker field. Seven PreValue options, each with an id, a
 * localized label and a sort number, are turned into a dictionary stored under the key "items".
 * That dictionary is keyed by option id, and each entry holds the label as "value" and the number
 * as "sortOrder".
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Composing;
using SEOChecker.UI.Definition;
using Umbraco.Core.Logging;
using Umbraco.Core.Models;

namespace SEOChecker.Model.FieldConfiguration
{
   public class DaySelectorConfiguration : IFieldConfiguration
   {
      public object GetConfig()
      {
         // The third argument is read back as SortOrder. The prompt option (id 1) gets 7, and
         // Monday through Saturday (ids 2 to 7) get 1 to 6, so id 2 becomes { value: Monday label,
         // sortOrder: 1 }. ToDictionary would throw on a repeated id, and the ids here run from 1
         // to 7 without repeats.
         var preVals = new List<PreValue>
                            {
                              new PreValue(1, TranslationHelper.Localize("pvSelectDay"),7),
                              new PreValue(2, TranslationHelper.Localize("pvSelectDayMon"),1),
                              new PreValue(3, TranslationHelper.Localize("pvSelectDayTue"),2),
                              new PreValue(4, TranslationHelper.Localize("pvSelectDayWed"),3),
                              new PreValue(5, TranslationHelper.Localize("pvSelectDayThu"),4),
                              new PreValue(6, TranslationHelper.Localize("pvSelectDayFri"),5),
                              new PreValue(7, TranslationHelper.Localize("pvSelectDaySat"),6)
                             };

         var items = new ConcurrentDictionary<string, object>();

         // Set pre-values
         items.TryAdd("items", preVals.ToArray());

         // Prepare dictionary
         var config = new Dictionary<string, object>
         {
            {
               "items", preVals.ToDictionary(x => x.Id,
                                           x => new Dictionary<string, object>
                                                {
                                                   { "value", x.Value },
                                                   { "sortOrder", x.SortOrder }
                                                } as IDictionary<string, object>)
            }
         };

         // Each option id maps to its label and its day number.
         return config;
      }
   }
}
