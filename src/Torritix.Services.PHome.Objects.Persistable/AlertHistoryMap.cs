using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="AlertHistory"/> to its table.
    /// </summary>
    public class AlertHistoryMap : ClassMap<AlertHistory>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public AlertHistoryMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
        }
    }
}
