/*
 * Shows an offer item's serial number as a text element on the print layout, writing it into the
 * TextBlock inside the content's Border whenever an item is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class SerialNumberProvider : TextProvider
    {
         public SerialNumberProvider(XmlElement description = null, bool printMode = false):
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
                // There is no null fallback here, unlike the size or container providers, so a
                // null SerialNumber reaches the TextBlock as is. A null item leaves the old text.
                if (data != null) ((TextBlock)((Border)this.Content.Content).Child).Text = data.SerialNumber;
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "SerialNumber";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Kod identyfikacyjny";
            }
        }

       
    }
}
