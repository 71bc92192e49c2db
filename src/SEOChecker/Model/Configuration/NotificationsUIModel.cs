/*
 * Holds the notification schedule: which days to send, chosen from a checkbox list, and when,
 * chosen with a custom time selector. The constructor creates both objects so neither is null.
 * Intro and UserName are plain values without editor fields.
 */
using Newtonsoft.Json;
using SEOChecker.Model.Fields;
using SEOChecker.UI.Attributes;
using SEOChecker.UI.Model;
using SEOChecker.UI.Model.Fields;

namespace SEOChecker.Model.Configuration
{
    public class NotificationsUIModel : PageModel
    {
        public NotificationsUIModel()
        {
            Time = new TimeSelectorModel();
            Days = new ListItems();
        }

        [JsonProperty("intro")]
        public string Intro { get; set; }

        public string UserName { get; set; }

        [SEOCheckerEditorField(
            Alias = "days",
            NameKey = "seoCheckernotificationOptions/sendDays",
            PropertyEditorAlias = "SEOChecker.CheckBoxList")]
        public ListItems Days { get; set; }




        [SEOCheckerEditorField(
            Alias = "time",
            NameKey = "seoCheckernotificationOptions/executeTime",
            PropertyEditorAlias = "SEOChecker.Custom",
            View = "/app_plugins/seochecker/fields/timeselector.html")]
        public TimeSelectorModel Time { get; set; }
    }
}
