using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="DeviceProperties"/> to its table.
    /// </summary>
    public class DevicePropertiesMap : ClassMap<DeviceProperties>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public DevicePropertiesMap()
        {
            Not.LazyLoad();
            Id(x => x.DevicePropertyID);
        }
    }
}
