/*
 * Razor mail type that adds nothing to RazorMailer; it differs from NotificationMail only by its
 * type.
 */
using SEOChecker.Core.Config;
using SEOChecker.Core.Models;

namespace SEOChecker.Core.Mail
{
    public class ScheduledTaskNotificationMail : RazorMailer
    {
        public ScheduledTaskNotificationMail(BaseRazorMailModel model, EmailConfiguration config) : base(model, config)
        {
        }
    }
}
