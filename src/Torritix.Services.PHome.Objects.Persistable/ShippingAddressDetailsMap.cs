using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="ShippingAddressDetails"/> to its table.
    /// </summary>
    public class ShippingAddressDetailsMap : ClassMap<ShippingAddressDetails>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public ShippingAddressDetailsMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
        }
    }
}
