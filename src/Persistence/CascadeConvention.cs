/*
 * This Fluent NHibernate convention sets cascade to all on many-to-one references, one-to-many
 * collections and many-to-many collections. Saves, updates and deletes then flow through to the
 * associated entities.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace Torritix.Services.Ph.Ome.Persistence
{
    class CascadeConvention : IReferenceConvention, IHasManyConvention, IHasManyToManyConvention
    {
        public void Apply(IManyToOneInstance instance)
        {
            instance.Cascade.All(); 
        }

        public void Apply(IOneToManyCollectionInstance instance)
        {            
            instance.Cascade.All(); 
        }

        public void Apply(IManyToManyCollectionInstance instance)
        {          
            instance.Cascade.All(); 
        }

    }

}
