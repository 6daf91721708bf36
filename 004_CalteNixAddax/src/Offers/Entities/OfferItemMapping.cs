/*
 * Maps the offer item's product reference and its price, code, status and descriptive fields for
 * persistence, and gives the base map a sequence name.
 */
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Offers.Entities
{
    public class OfferItemMapping : EntityMap<OfferItem>
    {
        public OfferItemMapping()
        {
            // With Cascade.None, saving or deleting an offer item leaves its product untouched.
            References(oi => oi.Product).Cascade.None();
            Map(oi => oi.Container);
            Map(oi => oi.Size);
            Map(oi => oi.BulkPrice);
            Map(oi => oi.RetailPrice);
            Map(oi => oi.OfferCode);
            Map(oi => oi.ActivityStatusAsString);
            Map(oi => oi.BulkGrossPrice);
            Map(oi => oi.RetailGrossPrice);
            Map(oi => oi.FiscalName);
            Map(oi => oi.SourceCountry);
            Map(oi => oi.SerialNumber);
            Map(oi => oi.ActiveStatus);
        }

        public override string getSeqName()
        {
            return "OFFER_ITEMS_ID_SEQ";
        }
    }
}
