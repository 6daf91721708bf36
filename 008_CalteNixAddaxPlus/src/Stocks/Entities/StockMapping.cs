/*
 * Maps Stock to the database: quantity, modification time, minimal, optimal and low quantities and
 * active status are stored as columns, the offer item is a non-cascading reference, and ids come
 * from a named sequence.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Plus.Stocks.Entities {
    public class StockMapping : EntityMap<Stock> {
        public StockMapping(): base() {
            Map(s => s.Quantity);
            Map(s => s.ModificationTime);
            Map(s => s.MinimalQuantity);
            Map(s => s.OptimalQuantity);
            Map(s => s.LowQuantity);
            Map(s => s.ActiveStatus);
            References(s => s.OfferItem).Cascade.None();
        }

        public override string getSeqName() {
            return "STOCK_ID_SEQ";
        }

    }
}
