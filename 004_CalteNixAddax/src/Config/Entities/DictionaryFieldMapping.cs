using FluentNHibernate.Mapping;
using CalteNix.Addax.Entities;
using System.Data.SqlTypes;

namespace CalteNix.Addax.Config.Entities
{
    /// <summary>
    /// This class represents a mapping between an dictionary entity and its fields in the database
    /// </summary>
    public class DictionaryFieldMapping : EntityMap<DictionaryField>
    {
        /// <summary>
        /// Default constructor for the DictionaryMapping
        /// </summary>
        public DictionaryFieldMapping()
        {
            // The fields of a named list share one dictionary name, and the order id sets their
            // position in it.
            Map(c => c.NameDict);
            Map(c => c.OrderId);
            Map(c => c.ValueField);
        }

        /// <summary>
        /// Gets the database sequence name for the database object
        /// </summary>
        /// <returns>Return the name of the corresponding sequence in the database</returns>
        public override string getSeqName()
        {
            // New list fields take their ids from this database sequence.
            return "DICTIONARY_FIELD_ID_SEQ";
        }
    }
}
