using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="SchedulePolicy"/> to its table.
    /// </summary>
    public class SchedulePolicyMap : ClassMap<SchedulePolicy>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public SchedulePolicyMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            Map(x => x.CronString);
        }
    }
}
