/*
 * Maps RegistryItem to the database with non-cascading references to its stock and document
 * position, and takes new ids from a named sequence.
 */
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Plus.Offers.Entities {
    public class RegistryItemMapping : EntityMap<RegistryItem> {

        public RegistryItemMapping()
            : base() {

            References(oi => oi.Stock).Cascade.None();
            References(oi => oi.DocumentPosition).Column("DOCUMENT_POSITION_ID").Cascade.None();
        }

        public override string getSeqName() {
            return "REGISTRY_ITEM_ID_SEQ";
        }

    }
}
