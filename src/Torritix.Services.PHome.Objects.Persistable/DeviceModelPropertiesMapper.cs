namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps a device model to its properties.
    /// </summary>
    public class DeviceModelPropertiesMapper : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the device model.
        /// </summary>
        public DeviceModel DeviceModel { get; set; }

        /// <summary>
        /// Gets or sets the properties of the device model.
        /// </summary>
        public DeviceProperties DeviceProperty { get; set; }
    }
}
