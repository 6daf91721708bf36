/*
 * Shows an offer item's product code as a text element, reusing TextProvider's layout, XML
 * handling and selection. Assigning Data rewrites the inner TextBlock as "Kod: " followed by the
 * code.
 */
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class PlantCodeProvider : TextProvider
    {
        public PlantCodeProvider(XmlElement description = null, bool printMode = false) : base (description, printMode) {}

        public override OfferItem Data
        {
            get { return data; }
            set
            {
                data = value;
                // A null item keeps the previous text, but both notifications are still raised.
                if (data != null)
                    ((TextBlock) ((Border) Content.Content).Child).Text = "Kod: " + data.Product.Code;
                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        public override string Name
        {
            get { return "PlantCode"; }
        }

        public override string DisplayAs
        {
            get { return "Kod rośliny"; }
        }
    }
}
