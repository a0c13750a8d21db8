namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps a group to the credentials of a device model.
    /// </summary>
    public class GroupCredentialMapper : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Gets or sets the id of the group.
        /// </summary>
        public long GroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the device model.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        public Credential Credential { get; set; }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        public DeviceProperties DeviceProperty { get; set; }
    }
}
