/*
 * Form model for the validate page. Properties marked with SEOCheckerEditorField become editor
 * fields, and their aliases, localization keys, editors and custom views come from the attributes.
 * Fields with TabAlias scheduledValidation are grouped on that tab, and the rest fall on the
 * default tab. Members marked only with JsonProperty carry the id, the trial state, the page name
 * and the scheduled flag beside the fields. RenderField is asked per alias whether a field is
 * shown.
 */
using Newtonsoft.Json;
using SEOChecker.Licensing;
using SEOChecker.Model.Fields;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.Model.Fields;
using SEOChecker.UI.ValueConverters;

namespace SEOChecker.Model.Validation
{
    public class ValidateUIModel : PageModel
    {
        /// <summary>
        /// RootNode and Days are created so they are never null on a new instance. Time is not
        /// initialized here and starts null.
        /// </summary>
        public ValidateUIModel()
        {
            RootNode = new RedirectInfoModel();
            Days = new ListItems();
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("isTrial")]
        public bool IsTrial { get; set; }

        [JsonProperty("scheduleValidationPageName")]
        public string ScheduleValidationPageName { get; set; }

        [SEOCheckerEditorField(Alias = "rootNode", NameKey = "seoCheckerValidate/rootNode", PropertyEditorAlias = "SEOChecker.Custom", View = "/app_plugins/seochecker/fields/seocontentpicker.html")]
        public RedirectInfoModel RootNode { get; set; }

        /// <summary>
        /// The converter named in the attribute handles the value between the bool property and the
        /// true/false editor.
        /// </summary>
        [SEOCheckerEditorField(Alias = "includeChildren", NameKey = "seoCheckerValidate/validateChildren", PropertyEditorAlias = "Umbraco.TrueFalse", FieldValueConverter = typeof(TrueFalseValueConverter))]
        public bool IncludeChildren { get; set; }

        [JsonProperty("scheduledValidation")]
        public bool ScheduledValidation { get; set; }

        /// <summary>
        /// The alias is scheduldTaskName as written, which differs from the property name, so
        /// anything matching on the alias must use that spelling.
        /// </summary>
        [SEOCheckerEditorField(Alias = "scheduldTaskName", NameKey = "seoCheckerValidate/scheduledTaskName", PropertyEditorAlias = "SEOChecker.Textbox", TabAlias = "scheduledValidation")]
        public string ScheduledTaskName { get; set; }

        [SEOCheckerEditorField(Alias = "notifyEmailAddress", NameKey = "seoCheckerValidate/scheduledTaskNotifyEmailAddress", DescriptionKey = "seoCheckerValidate/scheduledTaskNotifyEmailAddressDescription", PropertyEditorAlias = "SEOChecker.Textbox",TabAlias = "scheduledValidation")]
        public string NotifyEmailAddress { get; set; }

        /// <summary>
        /// No day items are added here, so the list starts empty until it is filled, for example by
        /// AddDays.
        /// </summary>
        [SEOCheckerEditorField(Alias = "days", NameKey = "seoCheckerValidate/scheduledTaskValidateEvery", PropertyEditorAlias = "SEOChecker.CheckBoxList", TabAlias = "scheduledValidation")]
        public ListItems Days { get; set; }

        [SEOCheckerEditorField(Alias = "time", NameKey = "seoCheckernotificationOptions/executeTime", PropertyEditorAlias = "SEOChecker.Custom", View = "/app_plugins/seochecker/fields/timeselector.html", TabAlias = "scheduledValidation")]
        public TimeSelectorModel Time { get; set; }

        [SEOCheckerEditorField(Alias = "lastTimeExecuted", NameKey = "seoCheckerValidate/scheduledTaskLastTimeExecuted", PropertyEditorAlias = "Umbraco.Label", TabAlias = "scheduledValidation")]
        public string LastTimeExecuted { get; set; }

        [SEOCheckerEditorField(Alias = "nextRunTime", NameKey = "seoCheckerValidate/scheduledTaskNextRuntime", PropertyEditorAlias = "Umbraco.Label", TabAlias = "scheduledValidation")]
        public string NextRunTime { get; set; }

        /// <summary>
        /// Aliases are compared with string.Equals, so matching is case-sensitive. Any alias not
        /// listed below, including unknown ones, is shown.
        /// </summary>
        public override bool RenderField(string alias)
        {
            // includeChildren is hidden under a trial license, whatever its value.
            if (alias.Equals("includeChildren"))
                return !ProductLicense.Instance.IsTrial();
            // The two read-only label fields are hidden when their text is null, empty or blank,
            // so an empty label is never rendered.
            if (alias.Equals("lastTimeExecuted") && string.IsNullOrWhiteSpace(LastTimeExecuted))
                return false;
            if (alias.Equals("nextRunTime") && string.IsNullOrWhiteSpace(NextRunTime))
                return false;
            return true;
        }
    }
}
