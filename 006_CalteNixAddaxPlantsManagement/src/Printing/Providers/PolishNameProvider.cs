/*
 * Shows the Polish name of a plant as a text element, built on TextProvider. The class has no
 * access modifier, so it is internal to its assembly.
 */
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    class PolishNameProvider : TextProvider
    {
        public PolishNameProvider(XmlElement description = null, bool printMode = false) : base(description, printMode) {}

        public override OfferItem Data
        {
            get { return data; }
            set
            {
                data = value;
                
                // The IsPlant > 0 check guards the cast to Plant. For non-plant products or a null
                // item the text stays unchanged, while DataProperty and ContentProperty are still
                // raised.
                if (data != null && data.Product.IsPlant > 0)
                {
                    ((TextBlock) ((Border) Content.Content).Child).Text = ((Plant) data.Product).PolishName;
                }

                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        public override string Name
        {
            get { return "PolishName"; }
        }

        public override string DisplayAs
        {
            get { return "Nazwa polska"; }
        }
    }
}
