namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A device model and its collection schedule.
    /// </summary>
    public class DeviceModel : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the name of the device model.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the device type of the model.
        /// </summary>
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the collection schedule of the model.
        /// </summary>
        public SchedulePolicy SchedulePolicy { get; set; }
    }
}
