namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// The contact of a group.
    /// </summary>
    public class ContactInformation : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }
    }
}
