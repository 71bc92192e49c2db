/*
 * Result of a license upload: a status message and validation messages, both created on first read
 * and exposed without setters, so callers fill in the returned objects in place.
 */
using Newtonsoft.Json;
using SEOChecker.UI.Model;
using System.Collections.Generic;

namespace SEOChecker.Model.Dashboard
{
    public class UploadLicenseModel
    {
        private StatusMessage _statusMessage;
        [JsonProperty("notificationStatus")]
        public StatusMessage NotificationStatus
        {
            get => _statusMessage ?? (_statusMessage = new StatusMessage());
        }

        private List<string> _validationMessages;

        [JsonProperty("validationMessages")]
        public List<string> ValidationMessages
        {
            get => _validationMessages ?? (_validationMessages = new List<string>());
        }
    }
}
