using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="GroupAssetMapper"/> to its table.
    /// </summary>
    public class GroupAssetMapperMap : ClassMap<GroupAssetMapper>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public GroupAssetMapperMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            References(x => x.Group);
            References(x => x.Asset);
        }
    }
}
