using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="GroupInformation"/> to its table.
    /// </summary>
    public class GroupInformationMap : ClassMap<GroupInformation>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public GroupInformationMap()
        {
            Not.LazyLoad();
            Id(x => x.GroupId);
            Map(x => x.Name);
            Map(x => x.Description);
        }
    }
}
