/*
 * Razor mail type with no behavior of its own beyond RazorMailer's model and configuration
 * handling.
 */
using SEOChecker.Core.Config;
using SEOChecker.Core.Models;

namespace SEOChecker.Core.Mail
{
    public class NotificationMail : RazorMailer
    {
        public NotificationMail(BaseRazorMailModel model, EmailConfiguration config) : base(model, config)
        {
        }
    }
}
