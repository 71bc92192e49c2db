/*
 * Schema mapping for SEOChecker_ScheduledValidation. Each row is a named validation task with a
 * notification address and a schedule made of ExecuteEvery, ExecuteDays, an hour and a minute. It
 * also holds a root node id, a flag for including children, and the next and last run times.
 */
using System;
using NPoco;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace SEOChecker.Core.Models.DTO
{
    [TableName("SEOChecker_ScheduledValidation")]
    [PrimaryKey("Id")]
    [ExplicitColumns]
    public class SEOCheckerScheduledValidationDTO
    {
        [Column("Id")]
        [PrimaryKeyColumn]
        public int Id { get; set; }
        
        [Column("TaskName")]
        public string TaskName { get; set; }

        [Column("NotificationEmailAddress")]
        public string NotificationEmailAddress { get; set; }

        [Column("ExecuteEvery")]
        public string ExecuteEvery { get; set; }

        [Column("ExecuteDays")]
        public string ExecuteDays { get; set; }

        [Column("ExecuteHour")]
        public int ExecuteHour { get; set; }

        [Column("ExecuteMinute")]
        public int ExecuteMinute { get; set; }

        [Column("ValidationRoot")]
        public int ValidationRoot { get; set; }

        [Column("IncludeChildren")]
        public bool IncludeChildren { get; set; }
        
        [Column("NextRun")]
        public DateTime NextRun { get; set; }

        /// <summary>
        /// The column is created nullable, so it may hold no value.
        /// </summary>
        [Column("LastTimeExecuted")]
        [NullSetting(NullSetting = NullSettings.Null)]
        public DateTime? LastTimeExecuted { get; set; }
    }
}
