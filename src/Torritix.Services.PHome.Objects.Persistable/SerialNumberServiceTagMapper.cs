namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps a serial number to a service tag.
    /// </summary>
    public class SerialNumberServiceTagMapper : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the service tag.
        /// </summary>
        public string ServiceTag { get; set; }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        public string DeviceName { get; set; }
    }
}
