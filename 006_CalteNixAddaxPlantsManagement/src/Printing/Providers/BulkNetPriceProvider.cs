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
    public class BulkNetPriceProvider : TextProvider
    {
        /// <summary>
        /// Konstruktor Ustalający domyślne właściwości kontrolek.
        /// </summary>
        /// <param name="description"></param>
        public BulkNetPriceProvider(XmlElement description = null, bool printMode = false) : base(description, printMode) { }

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

                // Net price from BulkPrice. "0.##" gives at most two decimals without trailing
                // zeros, with the current culture's separator and two spaces before "zł". For
                // example, 7.50 becomes "7,5  zł" under Polish culture and 7 becomes "7  zł". A
                // null item leaves the text as is.
                if (data != null)
                    ((TextBlock)((Border)Content.Content).Child).Text = data.BulkPrice.ToString("0.##  zł", CultureInfo.CurrentCulture);

                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        /// <summary>
        /// Właściwość określająca identyfikator kontrolki.
        /// </summary>
        public override string Name
        {
            get { return "BulkNetPrice"; }
        }

        /// <summary>
        /// Właściwość opisująca sposób wyświetlania kontrolki.
        /// </summary>
        public override string DisplayAs
        {
            get { return "Cena hurtowa netto"; }
        }
        #endregion
    }
}
