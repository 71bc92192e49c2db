/*
 * Dashboard state for the license view; IsInValid is derived, not stored, and is true whenever
 * ValidationMessages has at least one entry.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace SEOChecker.Model.Dashboard
{
    public class SEOCheckerDashboardModel
    {
        [JsonProperty("showLicenseDashboard")]
        public bool ShowLicenseDashboard { get; set; }

        [JsonProperty("isInValid")]
        public bool IsInValid => ValidationMessages.Any();

        private List<string> _validationMessages;

        [JsonProperty("validationMessages")]
        public List<string> ValidationMessages
        {
            // The list is created on first read and has no setter, so callers add messages to it
            // rather than replace it.
            get => _validationMessages ?? (_validationMessages = new List<string>());
        }
    }
}
