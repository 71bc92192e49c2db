/*
 * Checks a single e-mail address, or a comma-separated list of them, against one pattern.
 */
using System;
using System.Text.RegularExpressions;

namespace SEOChecker.Core.Helpers
{
    public static class FormValidationHelper
    {
        public static bool EmailCsvIsValid(string emailCsv)
        {
            // Each comma-separated entry is trimmed and must match, so a trailing comma yields an
            // empty entry and makes the whole list invalid.
            var emails = emailCsv.Split(Convert.ToChar(","));

            foreach (var email in emails)
            {
                if (!EmailIsValid(email.Trim()))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool EmailIsValid(string emailAddress)
        {
            var regex = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            var m = regex.Match(emailAddress);
            return m.Success;
        }
    }
}
