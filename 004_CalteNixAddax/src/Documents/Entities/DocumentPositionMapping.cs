/*
 * Fluent NHibernate mapping for DocumentPosition. It covers references to the parent document, the
 * product and the stock, plus scalar columns for quantity, prices, VAT rate and measure unit (both
 * kept as strings), stock figures and descriptive text. Ids come from DOCUMENT_POSITION_ID_SEQ.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using FluentNHibernate.Mapping;
    using CalteNix.Addax.Entities;

    public class DocumentPositionMapping : EntityMap<DocumentPosition>
    {
        public DocumentPositionMapping()
        {
            // No cascade is set here; the lifetime of a position follows the AllDeleteOrphan
            // collection in DocumentMapping.
            References(dp => dp.Document);
            References(dp => dp.Product)
                .Cascade.None();
            
            Map(dp => dp.PositionNumber);

            Map(dp => dp.Discount);
            Map(dp => dp.Quantity);
            Map(dp => dp.VatRateAsString);

            Map(dp => dp.Price);
            Map(dp => dp.GrossPrice);

            Map(dp => dp.MeasureUnitAsString);

            Map(dp => dp.StockAfter);

            // Stores the per-position copy of the factor that the editor property classes set on
            // the view model.
            Map(dp => dp.StockChangeFactor);

            Map(dp => dp.PositionName);
            Map(dp => dp.Container);
            Map(dp => dp.Size);
            Map(dp => dp.PositionCode);
            Map(dp => dp.Description);
            
            Map(dp => dp.PurchasePrice);
            Map(dp => dp.PurchaseGrossPrice);
            Map(dp => dp.SerialNumber);
            Map(dp => dp.SourceCountry);

            References(dp => dp.Stock).Cascade.None();
        }

        public override string getSeqName()
        {
            return "DOCUMENT_POSITION_ID_SEQ";
        }
    }
}
