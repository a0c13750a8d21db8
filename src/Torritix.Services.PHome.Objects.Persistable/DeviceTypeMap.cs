using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="DeviceType"/> to its table.
    /// </summary>
    public class DeviceTypeMap : ClassMap<DeviceType>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public DeviceTypeMap()
        {
            Not.LazyLoad();
            Id(x => x.Name).GeneratedBy.Assigned();
            Map(x => x.Description);
            References(x => x.SchedulePolicy);
        }
    }
}
