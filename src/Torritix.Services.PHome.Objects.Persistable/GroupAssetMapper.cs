namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps a device to its group.
    /// </summary>
    public class GroupAssetMapper : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        public GroupInformation Group { get; set; }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        public Asset Asset { get; set; }
    }
}
