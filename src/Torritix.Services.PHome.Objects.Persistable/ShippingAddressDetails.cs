namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// The shipping address of a group.
    /// </summary>
    public class ShippingAddressDetails : IPhomeEntity
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public long Id { get; set; }
    }
}
