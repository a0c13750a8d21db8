using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="Credential"/> to its table.
    /// </summary>
    public class CredentialMap : ClassMap<Credential>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public CredentialMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
        }
    }
}
