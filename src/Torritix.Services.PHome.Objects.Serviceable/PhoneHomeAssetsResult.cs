namespace Torritix.Services.PHome.Objects.Serviceable
{
    /// <summary>
    /// A device as the management console reports it.
    /// </summary>
    public class PhoneHomeAssetsResult
    {
        /// <summary>
        /// Gets or sets the service tag of the device.
        /// </summary>
        public string ServiceTag { get; set; }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the device id given by the management console.
        /// </summary>
        public string DeviceId { get; set; }
    }
}
