/*
 * Copies a stored Notification onto the notification page model: the execution hour and minute,
 * the day selection and the user name.
 */
using SEOChecker.Core.Repository.NotificationsRepository;
using SEOChecker.Model.Configuration;
using SEOChecker.TypeExtensions;

namespace SEOChecker.Mapping.RepositoryModelMapping
{
    public static class NotificationsMapping
    {
        public static void ToUIModel(this Notification notificationRepositoryModel, NotificationsUIModel notificationsUIModel)
        {
            notificationsUIModel.Time.Hour = notificationRepositoryModel.ExecuteHour;
            notificationsUIModel.Time.Minute = notificationRepositoryModel.ExecuteMinute;
            // The day options are added first, and then the stored DaysToExecute value is applied
            // to them with SetSelected.
            notificationsUIModel.Days.AddDays();
            notificationsUIModel.Days.SetSelected(notificationRepositoryModel.DaysToExecute);
            notificationsUIModel.UserName = notificationRepositoryModel.NotificationUser;
        }
    }
}
