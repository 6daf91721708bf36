/*
 * Fills a text element of the label designer with a contractor's name and postal address on three
 * lines, and uses the contact address when one is given. It inherits the text control, options and
 * serialization from TextProvider. It overrides Data and ContractorData, and each setter writes
 * straight into the TextBlock held inside Content's Border.
 */
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;
using System.Windows;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    class ContractorAddressProvider : TextProvider
    {
        /// <summary>
        /// Backs the ContractorData override.
        /// </summary>
        private Contractor contractorData;
        #region CONSTRUCTOR
        /// <summary>
        /// Konstruktor Ustalający domyślne właściwości kontrolek.
        /// </summary>
        /// <param name="description"></param>
        public ContractorAddressProvider(XmlElement description = null, bool printMode = false) : base(description, printMode) { }
        #endregion

        /// <summary>
        /// Właściwość dostarcza dane.
        /// </summary>
        public override OfferItem Data
        {
            get { return data; }

            set
            {
                data = value;

                // Shows the product name. Whichever of Data or ContractorData is assigned last
                // decides the text.
                if (data != null)
                    ((TextBlock)((Border)Content.Content).Child).Text = data.Product.ProductName;

                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        /// <summary>
        /// Właściwość dostarcza dane.
        /// </summary>
        public override Contractor ContractorData
        {
            get { return contractorData; }

            set
            {
                contractorData = value;

                if (contractorData != null)
                {
                    // A blank ContactStreet selects the main address. For example, a blank contact
                    // street gives "Name", then Street, then "PostCode City".
                    if (string.IsNullOrWhiteSpace(contractorData.ContactStreet))
                        ((TextBlock)((Border)Content.Content).Child).Text = contractorData.Name + "\n" + contractorData.Street + "\n" + contractorData.PostCode + " " + contractorData.City;
                    else
                        ((TextBlock)((Border)Content.Content).Child).Text = contractorData.Name + "\n" + contractorData.ContactStreet + "\n" + contractorData.ContactPostCode + " " + contractorData.ContactCity;
                }

                // The Data, Content and "ContractorData" notifications are raised even when the
                // value is null.
                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
                RaisePropertyChanged("ContractorData");
            }
        }

        /// <summary>
        /// Właściwość określająca identyfikator kontrolki.
        /// </summary>
        public override string Name
        {
            get { return "ContractorAddress"; }
        }

        /// <summary>
        /// Właściwość opisująca sposób wyświetlania kontrolki.
        /// </summary>
        public override string DisplayAs
        {
            get { return "Adres kontrahenta"; }
        }
    }
}
