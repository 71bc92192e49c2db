/*
 * Values for a mail about a scheduled task run: task name, root node, whether children were
 * included, run times and queue size.
 */
using System;

namespace SEOChecker.Core.Models.Mail
{
    public class ScheduledTaskNotificationModel : BaseRazorMailModel
    {
        public string TaskName { get; set; }
        public int RootNodeId { get; set; }
        public string RootNodeName { get; set; }
        public bool Includechildren { get; set; }
        public DateTime Executed { get; set; }
        public DateTime NextRun { get; set; }
        public int ItemsInValidationQueue { get; set; }
    }
}
