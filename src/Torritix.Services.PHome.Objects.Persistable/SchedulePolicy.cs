namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A collection schedule.
    /// </summary>
    public class SchedulePolicy : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the cron expression of the schedule.
        /// </summary>
        public string CronString { get; set; }
    }
}
