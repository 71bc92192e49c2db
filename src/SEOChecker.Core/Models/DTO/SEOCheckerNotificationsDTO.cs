/*
 * Schema mapping for SEOChecker_Notifications. Each row names a notification user and its
 * schedule: the ExecuteEvery and ExecuteDays strings, an hour and minute, and the next run time.
 */
using System;
using NPoco;
using Umbraco.Core.Persistence.DatabaseAnnotations;

namespace SEOChecker.Core.Models.DTO
{
    /// <summary>
    /// The declared primary key name matches the Id column below.
    /// </summary>
    [TableName("SEOChecker_Notifications")]
    [PrimaryKey("Id")]
    [ExplicitColumns]
    public class SEOCheckerNotificationsDTO
    {
        [Column("Id")]
        [PrimaryKeyColumn]
        public int Id { get; set; }

        [Column("NotificationUser")]
        public string NotificationUser { get; set; }

        [Column("ExecuteEvery")]
        public string ExecuteEvery { get; set; }

        [Column("ExecuteDays")]
        public string ExecuteDays { get; set; }

        /// <summary>
        /// ExecuteHour and ExecuteMinute are plain ints, and this mapping enforces no range on
        /// them.
        /// </summary>
        [Column("ExecuteHour")]
        public int ExecuteHour { get; set; }

        [Column("ExecuteMinute")]
        public int ExecuteMinute { get; set; }

        [Column("NextRun")]
        public DateTime NextRun { get; set; }
    }
}
