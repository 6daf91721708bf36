/*
 * Shows the first word of an offer item's product name as a text element on the print layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class FirstPartNameProvider : TextProvider
    {
         public FirstPartNameProvider(XmlElement description = null, bool printMode = false):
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
                if (this.data != null)
                {
                    // Trimming first stops leading spaces from producing an empty first piece, so
                    // "  Acer palmatum 'Garnet' " gives "Acer". Split always returns at least one
                    // piece, so index 0 exists even for an empty name.
                    var splited = data.Product.ProductName.Trim().Split(new char[] { ' ' });                    

                    ((TextBlock)((Border)this.Content.Content).Child).Text = splited[0];
                }
                // Raised even when the item is null, in which case the text keeps its previous
                // value.
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "FirstPartNameProvider";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Pierwszy człon nazwy";
            }
        }

       
    }
}
