using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="DeviceModel"/> to its table.
    /// </summary>
    public class DeviceModelMap : ClassMap<DeviceModel>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public DeviceModelMap()
        {
            Not.LazyLoad();
            Id(x => x.Name).GeneratedBy.Assigned();
            References(x => x.DeviceType);
            References(x => x.SchedulePolicy);
        }
    }
}
