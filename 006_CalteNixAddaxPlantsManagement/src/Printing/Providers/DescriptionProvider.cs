/*
 * Shows an offer item's product description as a text element on the print layout, writing it into
 * the TextBlock inside the Border that the control's content holds whenever an item is assigned.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class DescriptionProvider : TextProvider
    {
         public DescriptionProvider(XmlElement description = null, bool printMode = false):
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
                // A null item leaves the previous text in place, and a non-null item needs a
                // non-null Product or this line throws.
                if (data != null) ((TextBlock)((Border)this.Content.Content).Child).Text = data.Product.Description;
                // Both notifications fire on every assignment, null included, so listeners refresh
                // either way.
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "Description";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Opis rośliny";
            }
        }

       
    }
}
