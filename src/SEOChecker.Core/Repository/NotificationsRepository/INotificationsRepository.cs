/*
 * Stores one scheduled mail notification per back-office user in the SEOChecker_Notifications
 * table and sends the ones that are due. Save chooses between insert, update and delete: a blank
 * DaysToExecute removes the user's row, and otherwise NextRun is recomputed before the row is
 * written. ExecuteScheduledItems reads every row whose NextRun has passed, reschedules it through
 * Save, and then mails that user a summary of queue, validation, inbound link and configuration
 * issue counts. The counts are fetched once per run and shared by all due users.
 */
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Models.DTO;
using SEOChecker.Core.Models.Mail;
using SEOChecker.Core.Repository.ConfigurationIssues;
using SEOChecker.Core.Repository.Queue;
using SEOChecker.Core.Repository.Redirects;
using SEOChecker.Core.Repository.ValidationIssues;
using System;
using System.Linq;

namespace SEOChecker.Core.Repository.NotificationsRepository
{
    /// <summary>
    /// Plain settings record; NextRun is derived from DaysToExecute, ExecuteHour and ExecuteMinute
    /// by SetNextExecuteDate.
    /// </summary>
    public class Notification
    {
        public string NotificationUser { get; set; }

        public string DaysToExecute { get; set; }

        public int ExecuteHour { get; set; }

        public int ExecuteMinute { get; set; }

        public DateTime NextRun { get; set; }
    }

    public class NotificationRepository : SingleTon<NotificationRepository>, INotificationRepository
    {
        public Notification Single(string userName)
        {
            Notification result = null;

            // If several rows exist for the user, only the first returned is used.
            var record = ContextHelper.DataBase.Fetch<SEOCheckerNotificationsDTO>("SELECT * FROM SEOChecker_Notifications WHERE NotificationUser = @0", userName).FirstOrDefault();

            if (record != null)
            {
                result = MapReaderToNotification(record);
            }

            // An unknown user gets an empty Notification rather than null, so callers can bind to
            // it directly; UserHasNotification tells the two cases apart.
            if (result == null)
                result = new Notification();

            return result;
        }

        public bool UserHasNotification(string userName)
        {
            // Loads the matching rows only to test for existence; Save relies on this to choose
            // between insert and update.
            return ContextHelper.DataBase.Fetch<SEOCheckerNotificationsDTO>("SELECT * FROM SEOChecker_Notifications WHERE NotificationUser = @0", userName).Any();
        }

        public void Save(Notification notification)
        {
            // A blank or whitespace DaysToExecute counts as no schedule, so the user's row is
            // deleted instead of written.
            if (!string.IsNullOrWhiteSpace(notification.DaysToExecute))
            {
                // NextRun has to be set first, because both insert and update write the value
                // already on the object.
                SetNextExecuteDate(notification);
                if (!UserHasNotification(notification.NotificationUser))
                {
                    InsertNotification(notification);
                }
                else
                {
                    UpdateNotification(notification);
                }
            }
            else
            {
                Delete(notification);
            }
        }

        public void Delete(Notification notification)
        {
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_Notifications WHERE NotificationUser = @0",
                notification.NotificationUser);
        }

        public void ExecuteScheduledItems()
        {
            // Due rows are those whose NextRun is at or before the server's local time;
            // SetNextExecuteDate also starts from DateTime.Now, so both sides use local time.
            var items = ContextHelper.DataBase.Fetch<SEOCheckerNotificationsDTO>("SELECT * FROM SEOChecker_Notifications where NextRun <= @0", DateTime.Now).ToList();
            bool itemsCountFetched = false;
            int queueCount = 0;
            int validationIssueCount = 0;
            int redirectIssueCount = 0;
            int configurationIssueCount = 0;

            foreach (var item in items)
            {
                //Get itemcounts
                if (!itemsCountFetched)
                {
                    // The four counts load only on the first due item, so a run with no due rows
                    // makes no count queries, and every user mailed in one run sees the same
                    // figures.
                    queueCount = AnalyserQueueRepository.Instance.QueuedItemsCount();
                    validationIssueCount = ValidationIssuesRepository.Instance.GetAll(true, true, true).Count();
                    redirectIssueCount = RedirectsRepository.Instance.GetAllBrokenLinks(String.Empty, true, true).Count();
                    configurationIssueCount = ConfigurationIssuesRepository.Instance.GetAll(true, true, null).Count();

                    itemsCountFetched = true;
                }

                var notifcationRecord = MapReaderToNotification(item);

                // Rescheduling happens before mailing, so the row's NextRun has already moved
                // forward even if building or sending the mail throws afterwards.
                Save(notifcationRecord);

                var notificationUser = ContextHelper.Services.UserService.GetByUsername(notifcationRecord.NotificationUser);

                // Users who no longer exist or have no e-mail address are still rescheduled but
                // receive nothing.
                if (notificationUser != null && !string.IsNullOrWhiteSpace(notificationUser.Email))
                {
                    //Generate and send the Notification mail with aggregated results

                    var notificationModel = new NotificationModel
                    {
                        Executed = DateTime.Now,
                        User = notificationUser.Name,
                        ValidationQueueCount = queueCount,
                        ValidationIssuesCount = validationIssueCount,
                        InboundLinkIssuesCount = redirectIssueCount,
                        ConfigurationIssuesCount = configurationIssueCount
                    };

                    // HasData is decided by NotificationModel; when it is false this user gets no
                    // mail.
                    if (notificationModel.HasData)
                    {
                        var emailConfig = Config.Configuration.GetEmailConfigByAlias("notification");

                        // Without an e-mail configuration under the alias "notification", the mail
                        // is skipped with nothing logged here.
                        if (emailConfig != null)
                        {
                            var mail = new Mail.NotificationMail(notificationModel, emailConfig);
                            mail.Send(notificationUser.Email);
                        }
                    }
                }
            }
        }

        public void SetNextExecuteDate(Notification notification)
        {
            // Starts from the current local time; how the days text is turned into a date is left
            // to GetNextWeekyDateTime.
            notification.NextRun = Extensions.DateTimeExtensions.GetNextWeekyDateTime(DateTime.Now, notification.DaysToExecute, notification.ExecuteHour, notification.ExecuteMinute);
        }

        private static void InsertNotification(Notification notification)
        {
            // ExecuteEvery is always written as the literal "week"; Notification has no member for
            // it.
            ContextHelper.DataBase.Execute("INSERT INTO SEOChecker_Notifications (NotificationUser, ExecuteEvery, ExecuteDays, ExecuteHour, ExecuteMinute, NextRun) VALUES (@0, @1, @2, @3, @4, @5) ",
                notification.NotificationUser,
                "week",
                notification.DaysToExecute,
                notification.ExecuteHour,
                notification.ExecuteMinute,
                notification.NextRun);
        }

        private static void UpdateNotification(Notification notification)
        {
            // Arguments follow the same order as the insert, and the user name at @0 serves as the
            // WHERE key.
            ContextHelper.DataBase.Execute("UPDATE SEOChecker_Notifications SET ExecuteEvery = @1, ExecuteDays = @2, ExecuteHour = @3, ExecuteMinute = @4, NextRun = @5 WHERE NotificationUser = @0",
                notification.NotificationUser,
                "week",
                notification.DaysToExecute,
                notification.ExecuteHour,
                notification.ExecuteMinute,
                notification.NextRun);
        }

        /// <summary>
        /// Copies the row's five scheduling fields onto a new Notification.
        /// </summary>
        private static Notification MapReaderToNotification(SEOCheckerNotificationsDTO dto)
        {
            var result = new Notification()
            {
                DaysToExecute = dto.ExecuteDays,
                ExecuteHour = dto.ExecuteHour,
                ExecuteMinute = dto.ExecuteMinute,
                NextRun = dto.NextRun,
                NotificationUser = dto.NotificationUser
            };

            return result;
        }
    }
}
