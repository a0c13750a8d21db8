using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="SerialNumberServiceTagMapper"/> to its table.
    /// </summary>
    public class SerialNumberServiceTagMapperMap : ClassMap<SerialNumberServiceTagMapper>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public SerialNumberServiceTagMapperMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            Map(x => x.SerialNumber);
            Map(x => x.ServiceTag);
            Map(x => x.DeviceName);
        }
    }
}
