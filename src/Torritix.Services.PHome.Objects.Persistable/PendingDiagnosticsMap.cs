using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="PendingDiagnostics"/> to its table.
    /// </summary>
    public class PendingDiagnosticsMap : ClassMap<PendingDiagnostics>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public PendingDiagnosticsMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            Map(x => x.ServiceTag);
            Map(x => x.DiagnosticTool);
            Map(x => x.Priority);
        }
    }
}
