/*
 * Shows an offer item's container as a text element on the print layout, writing it into the
 * TextBlock inside the content's Border whenever an item is assigned.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class OfferContainerProvider : TextProvider
    {
         public OfferContainerProvider(XmlElement description = null, bool printMode = false):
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
                // A null Container becomes empty text, while a null item leaves whatever text was
                // shown before.
                if (data != null) ((TextBlock)((Border)this.Content.Content).Child).Text = data.Container ?? "";
                // Both notifications fire on every assignment, including null.
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "OfferContainer";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Pojemnik";
            }
        }

       
    }
}
