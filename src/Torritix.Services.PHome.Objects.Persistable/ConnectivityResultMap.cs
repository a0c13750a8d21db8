using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="ConnectivityResult"/> to its table.
    /// </summary>
    public class ConnectivityResultMap : ClassMap<ConnectivityResult>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public ConnectivityResultMap()
        {
            Not.LazyLoad();
            Id(x => x.ConnectivityTestName).GeneratedBy.Assigned();
            Map(x => x.Status);
            Map(x => x.ErrorCode);
            Map(x => x.TestRunDateTime);
        }
    }
}
