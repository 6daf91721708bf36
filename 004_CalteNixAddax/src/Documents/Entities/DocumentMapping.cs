/*
 * Fluent NHibernate mapping for Document. It covers references to contractors, a source document
 * and a user, scalar columns for numbers, times, amounts and flags, and two collections. Positions
 * are owned by the document, with a cascade that also deletes orphans. Documents that point back
 * through SOURCE_DOCUMENT_ID form an inverse collection with no cascade. Ids come from
 * DOCUMENT_ID_SEQ.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using FluentNHibernate.Mapping;
    using CalteNix.Addax.Entities;

    public class DocumentMapping : EntityMap<Document>
    {
        public DocumentMapping()
        {
            // With Cascade.None, saving a document does not save or delete the contractors it
            // references.
            References(d => d.SourceContractor)
                .Column("SOURCE_CONTRACTOR_ID")
                .Cascade.None();
            References(d => d.ReceiverContractor)
                .Column("CONTRACTOR_ID")
                .Cascade.None();

            Map(d => d.DocumentNumber);

            References(d => d.SourceDocument)
                .Column("SOURCE_DOCUMENT_ID")
                .Cascade.None();
            
            References(d => d.User);
            
            Map(d => d.DocumentType);
            Map(d => d.DocumentSubtype);
            
            Map(d => d.CreationTime);
            Map(d => d.SaleTime);
            
            Map(d => d.TotalValue);
            Map(d => d.PaidValue);
            Map(d => d.TotalPaidValue);
            Map(d => d.NetTotalValue);

            Map(d => d.ModificationTime);
            Map(d => d.PaymentTime);
            Map(d => d.ExpireTime);
            Map(d => d.DeliveryTime);
            Map(d => d.PrintTime);

            Map(d => d.StockModificationTime);

            Map(d => d.PaymentTypeAsString);

            Map(d => d.TotalPurchaseValue);
            Map(d => d.Remarks);

            Map(d => d.ReceiptInvoice);
            Map(d => d.HasCorrection);

            Map(d => d.ContractorRegistryNumber);

            // AllDeleteOrphan means saving or deleting a document saves or deletes its positions,
            // and a position removed from the collection is deleted.
            HasMany(d => d.Positions)
                .KeyColumn("DOCUMENT_ID")
                .Cascade.AllDeleteOrphan();
            // Inverse, so the SOURCE_DOCUMENT_ID value is written from each referencing document's
            // SourceDocument reference, which uses the same column.
            HasMany(d => d.Documents)
                .KeyColumn("SOURCE_DOCUMENT_ID")
                .Inverse()
                .Cascade.None();
        }

        public override string getSeqName()
        {
            return "DOCUMENT_ID_SEQ";
        }
    }
}
