using CalteNix.Addax.PlantsManagement.Printing.Controls;
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;
using System.Windows;
using System.Globalization;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    /// <summary>
    /// Klasa reprezentująca zakres danych do przechowywania 
    /// ustawień i danych tekstowych wstawianych do wzórca.
    /// </summary>
    public class BulkGrossPriceProvider : TextProvider
    {
        /// <summary>
        /// Konstruktor Ustalający domyślne właściwości kontrolek.
        /// </summary>
        /// <param name="description"></param>
        public BulkGrossPriceProvider(XmlElement description = null, bool printMode = false)
            : base(description, printMode)
        {
           
        }

        #region PROPERTIES

        /// <summary>
        /// Właściwość dostarcza dane.
        /// </summary>
        public override OfferItem Data
        {
            get { return data; }

            set
            {
                data = value;

                // "0.##" shows up to two decimals and drops trailing zeros, using the current
                // culture's separator and two spaces before "zł". For example, 12.5 gives "12,5
                // zł" under Polish culture and 12.00 gives "12  zł". A null item keeps the
                // previous text.
                if (data != null)
                    ((TextBlock)((Border)Content.Content).Child).Text = data.BulkGrossPrice.ToString("0.##  zł", CultureInfo.CurrentCulture);

                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        /// <summary>
        /// Właściwość określająca identyfikator kontrolki.
        /// </summary>
        public override string Name
        {
            get { return "BulkGrossPrice"; }
        }

        /// <summary>
        /// Właściwość opisująca sposób wyświetlania kontrolki.
        /// </summary>
        public override string DisplayAs
        {
            get { return "Cena hurtowa brutto"; }
        }
        #endregion
    }
}
