using FluentNHibernate.Mapping;

namespace Torritix.Services.PHome.Objects.Persistable
{
    /// <summary>
    /// Maps <see cref="ContactInformation"/> to its table.
    /// </summary>
    public class ContactInformationMap : ClassMap<ContactInformation>
    {
        /// <summary>
        /// Initializes the mapping.
        /// </summary>
        public ContactInformationMap()
        {
            Not.LazyLoad();
            Id(x => x.Id);
        }
    }
}
