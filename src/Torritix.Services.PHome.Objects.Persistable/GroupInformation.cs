namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// A group of devices.
    /// </summary>
    public class GroupInformation : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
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
    }
}
