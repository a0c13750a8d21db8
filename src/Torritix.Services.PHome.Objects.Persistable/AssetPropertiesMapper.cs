namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps a device to its properties.
    /// </summary>
    public class AssetPropertiesMapper : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        public Asset Asset { get; set; }

        /// <summary>
        /// Gets or sets the properties of the device.
        /// </summary>
        public DeviceProperties DeviceProperty { get; set; }
    }
}
