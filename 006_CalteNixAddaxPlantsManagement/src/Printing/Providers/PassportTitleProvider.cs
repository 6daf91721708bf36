/*
 * Provides the fixed bilingual plant passport heading as a text element on the print layout.
 * Unlike the data-driven providers, its text never depends on the offer item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class PassportTitleProvider : TextProvider
    {
        public PassportTitleProvider(XmlElement description = null, bool printMode = false):
            base(description, printMode)
        {
        }

        public override OfferItem Data
        {
            get
            {
                return data;
            }
            // The assigned item is not stored, so Data keeps returning the current data field.
            // Every assignment, null included, rewrites the same heading and raises both
            // notifications.
            set
            {               
                    ((TextBlock)((Border)this.Content.Content).Child).Text = "Paszport roślin/ Plant passport";
                this.RaisePropertyChanged(DataProperty);
                this.RaisePropertyChanged(ContentProperty);

            }
        }
        

        public override string Name
        {
            get
            {
                return "PassportTitle";
            }
        }

        public override string DisplayAs
        {
            get
            {
                return "Paszport roślin/ Plant passport";
            }
        }

       
    }
}
