using System;

namespace SEOChecker.Core.Repository.NotificationsRepository
{
    /// <summary>
    /// Stores per-user notification settings and sends due notification emails.
    /// </summary>
    internal interface INotificationRepository
    {

       /// <summary>
       /// Returns the notification by username
       /// </summary>
       /// <param name="userName"></param>
       /// <returns></returns>
        Notification Single(string userName);

        /// <summary>
        /// Saves the notification
        /// </summary>
        /// <param name="notification"></param>
        void Save(Notification notification);
        /// <summary>
        /// Deletes the notification
        /// </summary>
        /// <param name="notification"></param>
        void Delete(Notification notification);
        /// <summary>
        /// Executes all the notification emails 
        /// </summary>
        void ExecuteScheduledItems();

        /// <summary>
        /// Sets the next notification date. only used for resuming notifications
        /// </summary>
        /// <param name="notification"></param>
        void SetNextExecuteDate(Notification notification);
    }
}
