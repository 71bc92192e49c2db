/*
 * Base for HTML emails rendered from a Razor view. The constructor copies the sender, subject and
 * view name from an EmailConfiguration, and each Send overload builds a recipient address and
 * sends one message.
 */
using System.Net.Mail;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models;
namespace SEOChecker.Core.Mail
{
    public abstract class RazorMailer
    {
        protected RazorMailer(BaseRazorMailModel model, EmailConfiguration config)
        {
            FromName = config.FromName;
            FromAddress = config.FromAddress;
            Subject = config.Subject;
            RazorViewName = config.Template;
            Model = model;
        }

        public void Send(string toAddress)
        {
            // MailAddress throws a FormatException when toAddress isn't a valid address, so bad
            // input fails before any rendering.
            var mailToAddress = new MailAddress(toAddress);
            Send(mailToAddress);
        }

        public void Send(string toName, string toAddress)
        {
            var mailToAddress = new MailAddress(toAddress, toName);
            Send(mailToAddress);
        }

        private void Send(MailAddress address)
        {
            MailMessage msg = new MailMessage(new MailAddress(FromAddress, FromName), address) { Subject = Subject, Body = MvcHelper.RenderPartial(RazorViewName, Model).AsString(), IsBodyHtml = true };
            // With no arguments, SmtpClient reads its host and credentials from the application's
            // mail settings configuration.
            var client = new SmtpClient();
            client.Send(msg);
        }

        /// <summary>
        /// The protected setter lets subclasses switch the view after construction.
        /// </summary>
        public string RazorViewName { get; protected set; }
        public string Subject { get; private set; }
        public string FromName { get; private set; }
        public string FromAddress { get; private set; }
        public BaseRazorMailModel Model { get; private set; }
    }
}
