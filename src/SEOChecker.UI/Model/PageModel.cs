/*
 * Base state for back office pages, serialized to JSON: page name and path, post-back flag,
 * notification, validation messages, warnings and form tabs. The lists and the notification are
 * created on first read, so callers can add to them without null checks. IsInValid and HasWarnings
 * follow from whether those lists hold anything.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SEOChecker.UI.Definition.Form;
using SEOChecker.UI.Helpers;
using SEOChecker.UI.TypeExtensions;

namespace SEOChecker.UI.Model
{
    public abstract class PageModel
    {
        private StatusMessage _statusMessage;

        private List<FormTab> _tabs;

        private List<string> _validationMessages;
        private List<string> _warnings;

        [JsonProperty("pageName")]
        public string PageName { get; set; }

        [JsonProperty("path")]
        public string[] Path { get; set; }

        [JsonProperty("isPostBack")]
        public bool IsPostBack { get; set; }

        [JsonProperty("isInValid")]
        public bool IsInValid => ValidationMessages.Any();
        
        [JsonProperty("hasWarnings")]
        public bool HasWarnings => Warnings.Any();
        
        [JsonProperty("notificationStatus")]
        public StatusMessage NotificationStatus => _statusMessage ?? (_statusMessage = new StatusMessage());

        [JsonProperty("validationMessages")]
        public List<string> ValidationMessages => _validationMessages ?? (_validationMessages = new List<string>());

        [JsonProperty("warnings")]
        public List<string> Warnings => this._warnings ?? (this._warnings = new List<string>());

        [JsonProperty("tabs")]
        public List<FormTab> Tabs => _tabs ?? (_tabs = new List<FormTab>());
        
        /// <summary>
        /// Subclasses override this to hide a field; PropertyEditorService skips any alias for
        /// which it returns false.
        /// </summary>
        public virtual bool RenderField(string alias)
        {
            return true;
        }
    }
}
