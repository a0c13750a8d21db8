using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="CredentialFailure"/> to its table.
    /// </summary>
    public class CredentialFailureMap : ClassMap<CredentialFailure>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public CredentialFailureMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
            Map(x => x.UserName);
            Map(x => x.FailedTimeStamp);
        }
    }
}
