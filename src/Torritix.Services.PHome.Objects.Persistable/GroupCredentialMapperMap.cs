using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="GroupCredentialMapper"/> to its table.
    /// </summary>
    public class GroupCredentialMapperMap : ClassMap<GroupCredentialMapper>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public GroupCredentialMapperMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            Map(x => x.GroupId);
            Map(x => x.Name);
            References(x => x.Credential);
            References(x => x.DeviceProperty);
        }
    }
}
