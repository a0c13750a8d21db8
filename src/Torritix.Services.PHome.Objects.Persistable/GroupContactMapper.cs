namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps a group to a contact and a shipping address.
    /// </summary>
    public class GroupContactMapper : IPhomeEntity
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
        /// Gets or sets the kind of the contact.
        /// </summary>
        public string UserType { get; set; }

        /// <summary>
        /// Gets or sets the contact.
        /// </summary>
        public ContactInformation ContactInformation { get; set; }

        /// <summary>
        /// Gets or sets the shipping address.
        /// </summary>
        public ShippingAddressDetails ShippingAddress { get; set; }
    }
}
