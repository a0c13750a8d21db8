using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="AppSettings"/> to its table.
    /// </summary>
    public class AppSettingsMap : ClassMap<AppSettings>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public AppSettingsMap()
        {
            Not.LazyLoad();
            Id(x => x.Key).GeneratedBy.Assigned();
            Map(x => x.Value);
            Map(x => x.IsEncrypeted);
        }
    }
}
