using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="Asset"/> to its table.
    /// </summary>
    public class AssetMap : ClassMap<Asset>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public AssetMap()
        {
            Not.LazyLoad();
            Id(x => x.AssetID);
            References(x => x.AssetOverview);
            References(x => x.DeviceModel);
            References(x => x.Credentials);
        }
    }
}
