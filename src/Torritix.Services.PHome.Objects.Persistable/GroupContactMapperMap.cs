using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="GroupContactMapper"/> to its table.
    /// </summary>
    public class GroupContactMapperMap : ClassMap<GroupContactMapper>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public GroupContactMapperMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            Map(x => x.GroupId);
            Map(x => x.UserType);
            References(x => x.ContactInformation);
            References(x => x.ShippingAddress);
        }
    }
}
