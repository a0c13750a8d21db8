namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// The overview of a discovered device.
    /// </summary>
    public class AssetOverview : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the service tag of the device.
        /// </summary>
        public string ServiceTag { get; set; }

        /// <summary>
        /// Gets or sets the model of the device.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the status of the last diagnostic collection.
        /// </summary>
        public string DiagnosticStatus { get; set; }

        /// <summary>
        /// Gets or sets the description of the device type.
        /// </summary>
        public string DeviceTypeDescription { get; set; }

        /// <summary>
        /// Gets or sets the diagnostic tool used for the device.
        /// </summary>
        public string DiagsToolType { get; set; }

        /// <summary>
        /// Gets or sets the device id given by the management console.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the IP address of the device.
        /// </summary>
        public string IPAddress { get; set; }
    }
}
