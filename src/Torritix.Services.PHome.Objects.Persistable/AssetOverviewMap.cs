using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="AssetOverview"/> to its table.
    /// </summary>
    public class AssetOverviewMap : ClassMap<AssetOverview>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public AssetOverviewMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            Map(x => x.ServiceTag);
            Map(x => x.Model);
            Map(x => x.DiagnosticStatus);
            Map(x => x.DeviceTypeDescription);
            Map(x => x.DiagsToolType);
            Map(x => x.DeviceId);
            Map(x => x.IPAddress);
        }
    }
}
