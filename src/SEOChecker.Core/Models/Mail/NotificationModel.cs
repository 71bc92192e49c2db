/*
 * Values for a notification mail: the user, the issue counts, the queue size and the run time.
 */
using System;

namespace SEOChecker.Core.Models.Mail
{
    public class NotificationModel : BaseRazorMailModel
    {
        public string User { get; set; }
        public int ValidationIssuesCount { get; set; }
        public int InboundLinkIssuesCount { get; set; }
        public int ConfigurationIssuesCount { get; set; }
        public int ValidationQueueCount { get; set; }
        public DateTime Executed { get; set; }

        /// <summary>
        /// True when any of the three issue counts is non-zero; ValidationQueueCount is not
        /// considered.
        /// </summary>
        public bool HasData => ValidationIssuesCount != 0 || InboundLinkIssuesCount != 0 || ConfigurationIssuesCount != 0;
    }
}
