namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// The credentials of a device or a group.
    /// </summary>
    public class Credential : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }
    }
}
