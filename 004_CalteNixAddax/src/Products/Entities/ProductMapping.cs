/*
 * Maps Product to its table with Fluent NHibernate, building on the shared EntityMap base class.
 */
using CalteNix.Addax.Database;
using FluentNHibernate.Mapping;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Products.Entities
{
    public class ProductMapping : EntityMap<Product>
    {
        public ProductMapping()
            : base()
        {
            Map(pr => pr.ProductName);
            Map(pr => pr.FiscalName);
            Map(pr => pr.Category);
            Map(pr => pr.Subcategory);
            Map(pr => pr.Code);
            Map(pr => pr.Description);
            Map(pr => pr.HierarchyIndex);
            // PKWIU gets an explicit column name; the other properties use the default naming.
            Map(pr => pr.PKWIU).Column("PKWIU");
            // The measure units, like the VAT rate below, are stored through their string-form
            // properties.
            Map(pr => pr.SaleMeasureUnitAsString);
            Map(pr => pr.OrderMeasureUnitAsString);
            Map(pr => pr.SaleMuQuantityInOrderMu);
            Map(pr => pr.VatRateAsString);
            Map(pr => pr.Feature1);
            Map(pr => pr.Feature2);
            Map(pr => pr.Feature3);
            Map(pr => pr.Feature4);
            Map(pr => pr.Feature5);
            Map(pr => pr.ActiveStatus);
            Map(pr => pr.IsPlant);

            // Supplier is a many-to-one reference, which the DAO's id lookup fetches eagerly.
            References(pr => pr.Supplier);
        }

        /// <summary>
        /// Gives the base map the name of the database sequence for product ids.
        /// </summary>
        public override string getSeqName()
        {
            return "PRODUCT_ID_SEQ";
        }
    }
}
