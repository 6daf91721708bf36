/*
 * Shows an offer item's retail gross price as a text element built on TextProvider, updating the
 * inner TextBlock whenever Data is assigned.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class RetailGrossPriceProvider : TextProvider
    {
        public RetailGrossPriceProvider(XmlElement description = null, bool printMode = false) : base (description, printMode) {}

        public override OfferItem Data
        {
            get { return data; }
            set
            {
                data = value;
                // The "0.##" pattern drops trailing zeros and uses the current culture's decimal
                // separator. Under a comma-decimal culture, 12.50 prints as "12,5  zł" and 12 as
                // "12  zł", keeping both literal spaces before the unit.
                if (data != null)
                    ((TextBlock) ((Border) Content.Content).Child).Text = data.RetailGrossPrice.ToString("0.##  zł", CultureInfo.CurrentCulture);
                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        public override string Name
        {
            get { return "RetailGrossPrice"; }
        }

        public override string DisplayAs
        {
            get { return "Cena detaliczna brutto"; }
        }
    }
}
