using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="CollectionToolErrorCode"/> to its table.
    /// </summary>
    public class CollectionToolErrorCodeMap : ClassMap<CollectionToolErrorCode>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public CollectionToolErrorCodeMap()
        {
            Not.LazyLoad();
            Id(x => x.ErrorCode).GeneratedBy.Assigned();
        }
    }
}
