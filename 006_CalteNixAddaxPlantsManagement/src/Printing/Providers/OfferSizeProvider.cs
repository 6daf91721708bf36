/*
 * Shows an offer item's size as a text element on the print layout, writing it into the TextBlock
 * inside the content's Border whenever an item is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class OfferSizeProvider : TextProvider
    {
         public OfferSizeProvider(XmlElement description = null, bool printMode = false):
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
                // A null Size is shown as empty text, while a null item keeps the previous text.
                if (data != null) ((TextBlock)((Border)this.Content.Content).Child).Text = data.Size ?? "" ;
                // Notifications are raised on every assignment, null included.
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "OfferSize";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Wielkość";
            }
        }

       
    }
}
