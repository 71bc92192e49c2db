using System.Collections.Generic;
using System.Linq;
using SEOChecker.Core.Config;
using SEOChecker.Core.Extensions;
using SEOChecker.Core.Extensions.DTOMappingExtensions;
using SEOChecker.Core.Helpers;
using SEOChecker.Core.Mail;
using SEOChecker.Core.Models.Mail;
using SEOChecker.Core.Repository.Queue;

namespace SEOChecker.Core.Repository.ScheduledTasks
{
    /// <summary>
    /// Validation task
    /// </summary>
    public class ValidationTask
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// TaskName 
        /// </summary>
        public string TaskName { get; set; }
        /// <summary>
        /// NotificationEmail Address
        /// </summary>
        public string NotificationEmailAddress { get; set; }
        /// <summary>
        /// ExecuteEvery (can have the value "day" or "week")
        /// </summary>
        public string ExecuteEvery { get; set; }
        /// <summary>
        /// Days to execute
        /// </summary>
        public string DaysToExecute { get; set; }
        /// <summary>
        /// Hour
        /// </summary>
        public int ExecuteHour { get; set; }
        /// <summary>
        /// Minute 
        /// </summary>
        public int ExecuteMinute { get; set; }
        /// <summary>
        /// Root node
        /// </summary>
        public int ValidationRoot { get; set; }
        /// <summary>
        /// Include all childeren
        /// </summary>
        public bool IncludeChilderen { get; set; }
        /// <summary>
        /// NextRun
        /// </summary>
        public System.DateTime NextRun { get; set; }
        /// <summary>
        /// LastExecuted
        /// </summary>
        public System.DateTime? LastExecuted { get; set; }


    }
    /// <summary>
    /// ScheduledTask repository
    /// </summary>
    public class ScheduledTaskRepository : SingleTon<ScheduledTaskRepository>, IScheduledValidationTasksRepository
    {
        /// <summary>
        /// Saves a task 
        /// </summary>
        /// <param name="validationTask"></param>
        public void Save(ValidationTask validationTask)
        {
            // NextRun is always recalculated from the current time on save, so a saved task is
            // always scheduled forward from now.
            SetNextExecuteDate(validationTask);
            if (validationTask.ExecuteEvery == "day")
            {
                // Day tasks ignore the day list, so it is cleared to keep stale weekday values out
                // of storage.
                validationTask.DaysToExecute = string.Empty;
            }

            var dto = validationTask.ToDTO();
            ContextHelper.DataBase.Save(dto);
            // The id is copied back so a new task can be used as saved without another fetch.
            validationTask.Id = dto.Id;
        }
        /// <summary>
        /// Retrieves a single task by id
        /// </summary>
        /// <param name="validationTaskId"></param>
        /// <returns>Validation task or null when not found</returns>
        public ValidationTask Single(int validationTaskId)
        {
            ValidationTask task = null;
            // Returns null rather than throwing when no row has this id.
            var dto = ContextHelper.DataBase.Fetch<Models.DTO.SEOCheckerScheduledValidationDTO>("SELECT * FROM SEOChecker_ScheduledValidation WHERE Id = @0",validationTaskId).FirstOrDefault();
            if (dto != null)
            {
                task = dto.ToValidationTask();
            }
             
            return task;
        }
        /// <summary>
        /// Deletes a task
        /// </summary>
        /// <param name="validationTaskid"></param>
        public void Delete(int validationTaskid)
        {
            ContextHelper.DataBase.Execute("DELETE FROM SEOChecker_ScheduledValidation WHERE Id = @0", validationTaskid);
        }

        /// <summary>
        /// ExecuteScheduledItems
        /// </summary>
        public void ExecuteScheduledItems()
        {

            // Every task that is due or overdue runs once; a task missed for several periods is
            // not run again for each missed period.
            var tasksToExecute =
                ContextHelper.DataBase.Fetch<Models.DTO.SEOCheckerScheduledValidationDTO>("SELECT * FROM SEOChecker_ScheduledValidation where NextRun <= @0", System.DateTime.Now).Select(item => item.ToValidationTask()).ToList();

            foreach (var item in tasksToExecute)
            {
                //Queue validation
                SingleTon<AnalyserQueueRepository>.Instance.AddToQueue(item.ValidationRoot, item.IncludeChilderen, 100);

                //Get queued item count
                var itemsInValidation = SingleTon<AnalyserQueueRepository>.Instance.QueuedItemsCount();

                //Update ExecuteDate

                SetTaskExecuted(item);
                // Save moves NextRun forward from now, so the task is not picked up again on the
                // next pass.
                Save(item);

                //mail stuff

                var model = new ScheduledTaskNotificationModel
                {
                    Executed = item.LastExecuted.GetValueOrDefault(System.DateTime.MinValue),
                    Includechildren = item.IncludeChilderen,
                    ItemsInValidationQueue = itemsInValidation,
                    NextRun = item.NextRun,
                    RootNodeId = item.ValidationRoot,
                    RootNodeName = NodeHelper.GetNodeName(item.ValidationRoot),
                    TaskName = item.TaskName
                };

                // Without an e-mail configuration with alias "scheduledtask" the validation is
                // still queued, but no mail is sent.
                var config = Configuration.GetEmailConfigByAlias("scheduledtask");
                if (config != null)
                {
                    var mail = new ScheduledTaskNotificationMail(model, config);
                    // Several recipients are given as one comma-separated string; each part is
                    // sent as it stands, without trimming.
                    foreach (var emailAddress in item.NotificationEmailAddress.Split(','))
                    {
                        mail.Send(emailAddress);
                    }
                }

            }
        }
        /// <summary>
        /// Returns all tasks
        /// </summary>
        /// <returns>List of task</returns>
        public List<ValidationTask> GetAll()
        {
            return ContextHelper.DataBase.Fetch<Models.DTO.SEOCheckerScheduledValidationDTO>("SELECT * FROM SEOChecker_ScheduledValidation ORDER BY TaskName ").Select(item => item.ToValidationTask()).ToList();
        }


        /// <summary>
        /// Sets the nexte execute date value 
        /// </summary>
        /// <param name="validationTask"></param>
        public void SetNextExecuteDate(ValidationTask validationTask)
        {
            // A "week" task takes its days from DaysToExecute; any other value is scheduled daily
            // at the given hour and minute.
            validationTask.NextRun = validationTask.ExecuteEvery == "week" ? DateTimeExtensions.GetNextWeekyDateTime(System.DateTime.Now, validationTask.DaysToExecute, validationTask.ExecuteHour, validationTask.ExecuteMinute) : DateTimeExtensions.GetNextDailyDateTime(System.DateTime.Now, validationTask.ExecuteHour, validationTask.ExecuteMinute);
        }

        /// <summary>
        /// Updated last executed date
        /// </summary>
        /// <param name="validationTask"></param>
        public void SetTaskExecuted(ValidationTask validationTask)
        {
            validationTask.LastExecuted = System.DateTime.Now;
        }
    }
}
