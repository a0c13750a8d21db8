using Torritix.Services.PHome.Objects.Persistable;

namespace Torritix.Services.PHome.Objects.Serviceable
{
    /// <summary>
    /// The overview of a device with its group and its device model.
    /// </summary>
    public class MyAssetOverview : AssetOverview
    {
        /// <summary>
        /// Gets or sets the id of the group.
        /// </summary>
        public long GroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description of the group.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the id of the overview of the device.
        /// </summary>
        public long AssetId { get; set; }

        /// <summary>
        /// Gets or sets the name of the device model.
        /// </summary>
        public string CredentialTypeName { get; set; }
    }
}
