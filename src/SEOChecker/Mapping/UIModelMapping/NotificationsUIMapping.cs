/*
 * Copies the notification page model onto a repository Notification: the hour, the minute, the
 * selected days joined into one string by GetSelectedCsv, and the user name.
 */
using SEOChecker.Core.Repository.NotificationsRepository;
using SEOChecker.Model.Configuration;
using SEOChecker.TypeExtensions;

namespace SEOChecker.Mapping.UIModelMapping
{
    public static class NotificationsUIMapping
    {
        public static void ToRepositorymodel(this NotificationsUIModel uiModel, Notification repositoryModel)
        {
            repositoryModel.ExecuteHour = uiModel.Time.Hour;
            repositoryModel.ExecuteMinute = uiModel.Time.Minute;
            repositoryModel.DaysToExecute = uiModel.Days.GetSelectedCsv();
            // UserName is copied as it is, so the caller must set it before mapping.
            repositoryModel.NotificationUser = uiModel.UserName;
        }
    }
}
