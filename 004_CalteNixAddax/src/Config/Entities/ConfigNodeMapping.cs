using System;
using FluentNHibernate.Mapping;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Config.Entities
{
    /// <summary>
    /// Fluent NHibernate mappings for the ConfigNode.
    /// </summary>
    public class ConfigNodeMapping : EntityMap<ConfigNode>
    {
        public ConfigNodeMapping()
        {
            Map(n => n.Name);
            // Both value columns are mapped with the largest length so long texts and byte arrays
            // are not cut.
            Map(n => n.SimpleValue).Length(Int32.MaxValue);
            Map(n => n.ExtendedValue).Length(Int32.MaxValue);
            Map(n => n.ConfigValueType);
            Map(n => n.ModificationTime);
            // Each node holds only a reference to its parent; the tree is rebuilt from these
            // references when loading.
            References(n => n.Parent);
        }
        /// <summary>
        /// Gets the database sequence name for the database object
        /// </summary>
        /// <returns>Return the name of the corresponding sequence in the database</returns>
        public override string getSeqName()
        {
            // New config nodes take their ids from this database sequence.
            return "CONFIG_NODE_ID_SEQ";
        }
    }
}
