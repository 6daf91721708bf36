/*
 * Shows an offer item's retail price, formatted with the złoty symbol, as a text element on the
 * print layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class RetailNetPriceProvider : TextProvider
    {
         public RetailNetPriceProvider(XmlElement description = null, bool printMode = false):
            base(description, printMode)
        {
        }

        public override OfferItem Data
        {
            get
            {
                return data;
            }
            set
            {
                this.data = value;
                // "0.##" keeps at most two decimals and drops trailing zeros, using the current
                // culture's decimal separator. Under Polish culture 12.5 shows as "12,5  zł" and
                // 12 as "12  zł", always with two spaces before the symbol. A null item leaves the
                // text unchanged.
                if (data != null) ((TextBlock)((Border)this.Content.Content).Child).Text = data.RetailPrice.ToString("0.##  zł",System.Globalization.CultureInfo.CurrentCulture);
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "RetailNetPrice";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Cena detaliczna netto";
            }
        }

       
    }
}
