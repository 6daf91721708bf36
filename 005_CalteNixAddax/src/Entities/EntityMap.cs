using FluentNHibernate.Mapping;
using CalteNix.Addax.Enumerations;
using FluentNHibernate;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// The fluent baseclassmap for easier maps
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class EntityMap<T> : ClassMap<T> where T:Entity
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public EntityMap()
        {
            // Every mapped entity gets its id from the database's native generator, using the
            // sequence named by getSeqName, and the nullable ulong is stored through ULongMapType.
            Id(entity => entity.Id).GeneratedBy.Native(getSeqName()).CustomType<ULongMapType>();
        }

        /// <summary>
        /// Returns the name of the sequence used for generating ids
        /// </summary>
        /// <returns></returns>
		public virtual string getSeqName(){return "sequence";}
    }
}
