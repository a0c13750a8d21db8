namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A device type and its collection schedule.
    /// </summary>
    public class DeviceType : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the name of the device type.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the device type.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the collection schedule of the device type.
        /// </summary>
        public SchedulePolicy SchedulePolicy { get; set; }
    }
}
