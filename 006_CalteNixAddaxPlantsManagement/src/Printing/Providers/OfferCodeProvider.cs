/*
 * Shows an offer item's offer code as a text element on the print layout, writing it into the
 * TextBlock inside the content's Border when an item is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class OfferCodeProvider : TextProvider
    {
         public OfferCodeProvider(XmlElement description = null, bool printMode = false):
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
                // A null OfferCode shows as empty text, while a null item leaves the previous text
                // untouched.
                if (data != null) ((TextBlock)((Border)this.Content.Content).Child).Text = data.OfferCode ?? "";
                // Both notifications fire on every assignment, including null.
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "OfferCode";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Kod oferty";
            }
        }

       
    }
}
