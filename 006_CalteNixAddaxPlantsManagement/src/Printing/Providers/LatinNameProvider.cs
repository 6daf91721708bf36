/*
 * Text provider that shows the product's name. It reuses TextProvider's construction, layout and
 * XML handling and overrides only Data, Name and DisplayAs.
 */
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class LatinNameProvider : TextProvider
    {
        public LatinNameProvider(XmlElement description = null, bool printMode = false) : base(description, printMode)
        {
        }

        public override OfferItem Data
        {
            get { return data; }
            set
            {
                data = value;
                // A null value is accepted: the previous text stays, and both notifications are
                // still raised.
                if (data != null)
                ((TextBlock)((Border)Content.Content).Child).Text = data.Product.ProductName;
                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        /// <summary>
        /// Provider name
        /// </summary>
        public override string Name
        {
            // Provider name used as the identifier, for example as the item's Tag and XML element
            // name in the base class.
            get { return "LatinName"; }
        }
        /// <summary>
        /// Provider display name
        /// </summary>
        public override string DisplayAs
        {
            get { return "Nazwa łacińska"; }
        }
    }
}
