/*
 * Shows the seller's registry number, read from the Printing section of the application
 * configuration, as a text element on the print layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

using CalteNix.Addax.Config;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class SellerRegistryNumberProvider : TextProvider
    {
        /// <summary>
        /// Writes a placeholder of XXXX/ followed by the current year, so the layout shows a sample
        /// until Data is assigned.
        /// </summary>
        public SellerRegistryNumberProvider(XmlElement description = null, bool printMode = false):
            base(description, printMode)
        {
            ((TextBlock)((Border)this.Content.Content).Child).Text = "XXXX/"+DateTime.Now.Year;
        }

        public override OfferItem Data
        {
            get
            {
                return data;
            }
            // The assigned item is not stored. Any assignment, null included, replaces the
            // placeholder with the configured SellerRegistryNumber value and raises both
            // notifications.
            set
            {               
                ((TextBlock)((Border)this.Content.Content).Child).Text = Configuration.Root["Printing"]["SellerRegistryNumber"].SimpleValue;
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "SellerRegistryNumber";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Numer w rejestrze";
            }
        }

       
    }
}
