/*
 * Maps scheduled validation tasks to their stored records and back, field by field. Several fields
 * have different names on each side: DaysToExecute and ExecuteDays, IncludeChilderen and
 * IncludeChildren, LastExecuted and LastTimeExecuted. A field added to one method must be added to
 * the other, or it will be lost on a save and reload.
 */
using SEOChecker.Core.Models.DTO;
using SEOChecker.Core.Repository.ScheduledTasks;

namespace SEOChecker.Core.Extensions.DTOMappingExtensions
{
    /// <summary>
    /// Helper class to map SEOChecker specific Entities and DTO's to eachother
    /// </summary>
    internal static class SEOCheckerScheduledValidationDTOMappingExtension
    {
        #region SEOCheckerScheduledValidationDTOMappingExtension

        /// <summary>
        /// Copies every task field into a new record, including the Id, so the record refers to the
        /// same stored row.
        /// </summary>
        public static SEOCheckerScheduledValidationDTO ToDTO(this ValidationTask task)
        {
            return new SEOCheckerScheduledValidationDTO
            {
                Id = task.Id,
                TaskName = task.TaskName,
                NotificationEmailAddress = task.NotificationEmailAddress,
                ExecuteEvery = task.ExecuteEvery,
                ExecuteDays = task.DaysToExecute,
                ExecuteHour = task.ExecuteHour,
                ExecuteMinute = task.ExecuteMinute,
                ValidationRoot = task.ValidationRoot,
                IncludeChildren = task.IncludeChilderen,
                NextRun = task.NextRun,
                LastTimeExecuted = task.LastExecuted
            };
        }

        /// <summary>
        /// The reverse of ToDTO; values such as NextRun are copied unchanged.
        /// </summary>
        public static ValidationTask ToValidationTask(this SEOCheckerScheduledValidationDTO dto)
        {
            return new ValidationTask()
            {
                Id = dto.Id,
                TaskName = dto.TaskName,
                NotificationEmailAddress = dto.NotificationEmailAddress,
                ExecuteEvery = dto.ExecuteEvery,
                DaysToExecute = dto.ExecuteDays,
                ExecuteHour = dto.ExecuteHour,
                ExecuteMinute = dto.ExecuteMinute,
                ValidationRoot = dto.ValidationRoot,
                IncludeChilderen = dto.IncludeChildren,
                NextRun = dto.NextRun,
                LastExecuted = dto.LastTimeExecuted
            };
        }
        #endregion SEOCheckerScheduledValidationDTOMappingExtension
    }
}
