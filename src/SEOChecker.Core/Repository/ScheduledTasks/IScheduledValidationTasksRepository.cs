/*
 * Declares storage for ValidationTask items plus scheduling hooks that run them and set their
 * next-execution and executed state; having no access modifier, the interface is internal to its
 * assembly.
 */
using System;
using System.Collections.Generic;

namespace SEOChecker.Core.Repository.ScheduledTasks
{
    interface IScheduledValidationTasksRepository
    {
        void Save(ValidationTask validationTask);
        ValidationTask Single(int validationTaskId);
        void Delete(int validationTaskid);
        void ExecuteScheduledItems();
        List<ValidationTask> GetAll();
        void SetNextExecuteDate(ValidationTask validationTask);
        void SetTaskExecuted(ValidationTask validationTask);
    }
}
