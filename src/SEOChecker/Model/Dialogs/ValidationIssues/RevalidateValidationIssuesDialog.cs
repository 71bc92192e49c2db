/*
 * Tracks a bulk revalidation run for its dialog: a Guid assigned once per instance, the selected
 * ids, started and finished flags, and a status message. DisplayMessage turns the status into a
 * localized text with a growing run of dots.
 */
using Newtonsoft.Json;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.UI.Model;
using System;
using System.Collections.Generic;

namespace SEOChecker.Model.Dialogs.ValidationIssues
{
    public class RevalidateValidationIssuesDialog : PageModel
    {
        public RevalidateValidationIssuesDialog()
        {
            Id = Guid.NewGuid();
            // Counter starts at -1, so the first read of DisplayMessage raises it to 0 and appends
            // no dots.
            Counter = -1;
        }

        [JsonProperty("counter")]
        public int Counter { get; set; }
        [JsonProperty("selected")]
        public List<int> Selected { get; set; }
        [JsonProperty("id")]
        public Guid Id { get; private set; }
        [JsonProperty("started")]
        public bool Started { get; set; }
        [JsonProperty("finished")]
        public bool Finished { get; set; }
        [JsonProperty("statusMessage")]
        public string StatusMessage { get; set; }
        [JsonProperty("displayMessage")]
        public string DisplayMessage
        {
            get
            {
                // Each read of DisplayMessage advances Counter and wraps it back to 0 once it
                // passes 10. For example, 10 becomes 11 and is then reset to 0, so successive
                // reads cycle through 0 to 10 dots. Reading the property changes state, and so
                // does serializing it.
                Counter++;
                if (Counter > 10)
                {
                    Counter = 0;
                }

                if (!string.IsNullOrWhiteSpace(StatusMessage))
                {
                    // The localized format receives StatusMessage as its argument, and Counter
                    // sets the dot count passed to Append.
                    var message = string.Format(
                            TranslationHelper.Localize("bulkActionRevalidateCurrentPage"),
                            StatusMessage)
                        .Append('.', Counter);

                    return message;
                }

                // With no status message the counter still advances, but the plain initializing
                // text is returned without dots.
                return TranslationHelper.Localize("bulkActionInitializing");
            }
        }
    }
}
