using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="AssetPropertiesMapper"/> to its table.
    /// </summary>
    public class AssetPropertiesMapperMap : ClassMap<AssetPropertiesMapper>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public AssetPropertiesMapperMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            References(x => x.Asset);
            References(x => x.DeviceProperty);
        }
    }
}
