/*
 * Empty abstract base type from which the mail models derive.
 */
using System.Net.Mail;

namespace SEOChecker.Core.Models
{
    public abstract class BaseRazorMailModel
    {
        protected BaseRazorMailModel()
        {
        }
    }
}
