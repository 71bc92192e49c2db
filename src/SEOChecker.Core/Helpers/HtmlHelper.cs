/*
 * Removes HTML tags from a string with a regular expression.
 */
using System;
using System.Text.RegularExpressions;

namespace SEOChecker.Core.Helpers
{
    public class HtmlHelper : SingleTon<HtmlHelper>
    {
        public string StripHtml(string s)
        {
            // The lazy match spans newlines and stops at the first '>', so "<b>hi</b>" becomes
            // "hi", and a lone '<' with no '>' after it stays.
            return Regex.Replace(s, "<(.|\\n)*?>", string.Empty);
        }
    }
}
