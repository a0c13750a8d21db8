using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="DeviceModelPropertiesMapper"/> to its table.
    /// </summary>
    public class DeviceModelPropertiesMapperMap : ClassMap<DeviceModelPropertiesMapper>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public DeviceModelPropertiesMapperMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            References(x => x.DeviceModel);
            References(x => x.DeviceProperty);
        }
    }
}
