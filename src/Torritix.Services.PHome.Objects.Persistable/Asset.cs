namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A discovered device.
    /// </summary>
    public class Asset : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long AssetID { get; set; }

        /// <summary>
        /// Gets or sets the overview of the device.
        /// </summary>
        public AssetOverview AssetOverview { get; set; }

        /// <summary>
        /// Gets or sets the device model of the device.
        /// </summary>
        public DeviceModel DeviceModel { get; set; }

        /// <summary>
        /// Gets or sets the custom credentials of the device.
        /// </summary>
        public Credential Credentials { get; set; }
    }
}
