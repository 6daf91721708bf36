/*
 * Keeps the net and gross, retail and bulk prices of an offer item consistent.
 * ApplicationContext.UseGrossValues picks which price of each pair is the entered value; the other
 * is derived through the product's VAT multiplier, and the bulk price is derived from the retail
 * price by the configured default discount.
 */
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Helpers
{
    public static class OfferItemHelper
    {
        public static void RecalculateBulkPrices(this OfferItem offerItem)
        {
            // With a multiplier of 1.23, a gross bulk price of 123 gives a net 100; an item with
            // no Product copies the price across unchanged.
            if (ApplicationContext.UseGrossValues)
            {
                if (offerItem.BulkGrossPrice == 0)
                {
                    offerItem.BulkPrice = 0;
                }
                else
                    offerItem.BulkPrice = offerItem.Product != null ? offerItem.BulkGrossPrice / offerItem.Product.VatRate.GetVatRateMultiplier() : offerItem.BulkGrossPrice;
            }
            else
            {
                if (offerItem.BulkPrice == 0)
                {
                    offerItem.BulkGrossPrice = 0;
                }
                else
                    offerItem.BulkGrossPrice = offerItem.Product != null ? offerItem.BulkPrice * offerItem.Product.VatRate.GetVatRateMultiplier() : offerItem.BulkPrice;
            }
        }

        public static void RecalculateRetailPrices(this OfferItem offerItem)
        {
            if (ApplicationContext.UseGrossValues)
            {
                if (offerItem.RetailGrossPrice == 0)
                {
                    // A zero retail price zeroes all four prices.
                    offerItem.RetailPrice = 0;
                    offerItem.BulkGrossPrice = 0;
                    offerItem.BulkPrice = 0;
                }
                else
                {
                    offerItem.RetailPrice = offerItem.Product != null ? offerItem.RetailGrossPrice / offerItem.Product.VatRate.GetVatRateMultiplier() : offerItem.RetailGrossPrice;

                    // The bulk price is set on the same side as the entered retail price, and
                    // RecalculateBulkPrices then fills the other bulk value.
                    offerItem.BulkGrossPrice = GetBulkPrice(offerItem.RetailGrossPrice);
                    RecalculateBulkPrices(offerItem);
                }
            }
            else
            {
                if (offerItem.RetailPrice == 0)
                {
                    offerItem.RetailGrossPrice = 0;
                    offerItem.BulkGrossPrice = 0;
                    offerItem.BulkPrice = 0;
                }
                else
                {
                    offerItem.RetailGrossPrice = offerItem.Product != null ? offerItem.RetailPrice * offerItem.Product.VatRate.GetVatRateMultiplier() : offerItem.RetailPrice;
                    offerItem.BulkPrice = GetBulkPrice(offerItem.RetailPrice);
                    RecalculateBulkPrices(offerItem);
                }
            }
        }

        public static decimal GetBulkPrice(decimal retailPrice)
        {
            var defaultBulkDiscount = (decimal) Configuration.Root["OfferItems"]["OfferDefaultBulkDiscount"].GetValue();
            if (defaultBulkDiscount == 0) return retailPrice;

            // The configured discount is a percentage: with 10, a retail price of 100 gives 100 *
            // 0.9 = 90.
            return retailPrice*((100 - defaultBulkDiscount)/100);
        }

        public static decimal GetRetailPrice(decimal bulkPrice)
        {
            var defaultBulkDiscount = (decimal)Configuration.Root["OfferItems"]["OfferDefaultBulkDiscount"].GetValue();
            if (defaultBulkDiscount == 0) return bulkPrice;

            // Inverse of GetBulkPrice: 90 * 100 / 90 = 100 with a discount of 10; a discount of
            // 100 makes the division throw DivideByZeroException.
            return bulkPrice * 100 / (100 - defaultBulkDiscount);
        }
    }
}
