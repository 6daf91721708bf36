/*
 * Shows an offer item's source country symbol as a text element on the print layout, falling back
 * to the DefaultSourceCountrySymbol value from the Printing configuration section.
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
    public class SourceCountryProvider : TextProvider
    {
         /// <summary>
         /// Writes the configured default at construction, so a newly placed element displays it
         /// before any item is assigned.
         /// </summary>
         public SourceCountryProvider(XmlElement description = null, bool printMode = false):
            base(description, printMode)
        {
                ((TextBlock)((Border)this.Content.Content).Child).Text = Configuration.Root["Printing"]["DefaultSourceCountrySymbol"].SimpleValue; 

            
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

                // The second check overrides the first. A null item, or a SourceCountry of "" or "
                // ", shows the configured default, while "NL" shows "NL". Unlike the other text
                // providers, a null item therefore resets the text rather than leaving it
                // unchanged.
                if (this.data != null) ((TextBlock)((Border)this.Content.Content).Child).Text = data.SourceCountry;
                    if (data == null || String.IsNullOrWhiteSpace(data.SourceCountry)) ((TextBlock)((Border)this.Content.Content).Child).Text = Configuration.Root["Printing"]["DefaultSourceCountrySymbol"].SimpleValue;
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "SourceCountry";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Kraj żródłowy";
            }
        }

       
    }
}
