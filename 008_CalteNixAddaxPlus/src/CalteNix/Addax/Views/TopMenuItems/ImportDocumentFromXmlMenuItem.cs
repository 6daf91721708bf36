/*
 * Adds a menu entry that reads a sales document from an XML file the user picks and opens it in a
 * document editor. Clicking the entry runs ImportAction, which asks GetImportData for a file.
 * LoadDataFromXmlFile then builds a new Document: each Position element is matched to an item of
 * the injected offer list, and prices, quantities and product data are filled from the file and
 * the match. Payment elements with a positive Value are then written onto the document's payment
 * entries. If the dialog is cancelled or any position has no matching offer item, null comes back
 * and no editor opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using System.ServiceModel;
using CalteNix.Addax.Users;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Exports.Helpers;
using System.Collections.ObjectModel;
using CalteNix.Addax.Views;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Offers.Entities;
using System.Xml.Linq;
using System.Globalization;

namespace CalteNix.Addax.Views.TopMenuItems
{
    internal class ImportDocumentFromXmlMenuItem : TopMenuItem
    {
        Func<ExportHelper> createExportHelper;
        DocumentEditorFactory documentEditorFactory;
        OfferItemList offerList;
        IStockService stockService;
              
        public ImportDocumentFromXmlMenuItem(
            OfferItemList offerList,
            IStockService stockService,
            Func<ExportHelper> createExportHelper, 
            DocumentEditorFactory documentEditorFactory)
        {
            this.createExportHelper = createExportHelper;
            this.documentEditorFactory = documentEditorFactory;
            this.offerList = offerList;
            this.stockService = stockService;
        }

        public override TopMenuGroups MenuGroup
        {
            get
            {
                return TopMenuGroups.Others;
            }
        }

        public override int MenuOrder
        {
            get { return 15; }
        }

        public override MenuItem Content
        {
            get
            {
                // A new MenuItem with its own Click subscription is built on every read of
                // Content.
                MenuItem menuItem = new MenuItem() { Header = DocumentStrings.ResourceManager.GetString("ImportDocumentFromXml", ApplicationContext.CurrentCulture) };
                menuItem.Click += ImportAction;
                return menuItem;
            }
        }

        private void ImportAction(object sender, RoutedEventArgs e)
        {
            //Get import data
            Document document = GetImportData();
            // Null means the dialog was cancelled or the import stopped on an unmatched position.
            if (document == null) return;

            //Create new document editor View with specified document.
            DocumentEditorView documentEditorView = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber((DocumentTypes)document.DocumentType, document.DocumentSubtype));
            ((DocumentEditorViewModel)documentEditorView.DataContext).SetEntityForEdit(document);
            // The view is picked by the counter number for the imported type and subtype, and the
            // document is handed to its view model before the window is shown, so the editor opens
            // already filled.
            documentEditorView.Show();
        }

        private Document GetImportData()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Multiselect = false;
            dlg.Filter = "Xml Documents (*.xml)|*.xml";

            // ShowDialog returns a nullable bool, so both false and null count as a cancel.
            if (dlg.ShowDialog() == true)
            {
                string responseFileName = dlg.FileName;
                return LoadDataFromXmlFile(responseFileName);
            }

            return null;
        }

        private Document LoadDataFromXmlFile(string selectedFileName)
        {
            // The whole file is parsed into memory before any element is read.
            XDocument xml = XDocument.Load(System.IO.File.OpenRead(selectedFileName));

            // Sale and creation times are the import time, not values from the file. The receiver
            // stays empty and the source is the owner contractor.
            Document document = new Document()
            {
                SaleTime = DateTime.Now,
                CreationTime = DateTime.Now,
                PrintTime = null,
                User = ApplicationContext.CurrentUser,
                Positions = new ObservableCollection<DocumentPosition>(),
                Documents = new List<Document>(),
                ReceiverContractor = null,
                SourceContractor = Additional.PersonalData.OwnerContractor
            };

            // Descendants finds elements at any depth, in document order; that order also sets the
            // position numbers.
            var positions = xml.Descendants("Position").Select(xml2 => xml2).ToList();
            var payments = xml.Descendants("Payment").Select(xml2 => xml2).ToList();

            // Only the first Type and Subtype elements are used. A missing element makes
            // FirstOrDefault return null, so reading Value throws.
            document.DocumentType = int.Parse(xml.Descendants("Type").Select(xml2 => xml2).FirstOrDefault().Value);
            document.DocumentSubtype = int.Parse(xml.Descendants("Subtype").Select(xml2 => xml2).FirstOrDefault().Value);

            int counter = 1;
            DocumentPosition documentPosition;
            OfferItem offerItem;
            foreach (XElement position in positions)
            {
                //Fill document position
                documentPosition = DocumentHelpers.GetNewDocumentPosition(document);

                // The first attempt needs both the name and the exact gross price to match. Prices
                // are parsed with the invariant culture, so "12.50" means 12.5 whatever the UI
                // culture is.
                offerItem =
                    offerList.Items
                    .Where(ofLi =>
                        ofLi.ProductName == position.Descendants("Name").Select(xml2 => xml2).FirstOrDefault().Value &&
                        ofLi.RetailGrossPrice == decimal.Parse(position.Descendants("GrossPrice").Select(xml2 => xml2).FirstOrDefault().Value, CultureInfo.InvariantCulture.NumberFormat)).
                        FirstOrDefault();

                // If no item matches both, the fallback takes the first item in list order that
                // has the same product name, whatever its price.
                if (offerItem == null)
                {
                    offerItem =
                        offerList.Items
                        .Where(ofLi =>
                            ofLi.ProductName == position.Descendants("Name").Select(xml2 => xml2).FirstOrDefault().Value).
                        FirstOrDefault();
                }

                // One unmatched position cancels the whole import, and the positions already built
                // are discarded.
                if (offerItem == null)
                {
                    InteractionHelper.ShowErrorMessage("Nie udało się zaimportować pliku. Nie odnaleziono w ofercie:" + position.Descendants("Name").Select(xml2 => xml2).FirstOrDefault().Value);
                    return null;
                }
                documentPosition.PositionCode = offerItem.OfferCode;
                documentPosition.GrossPrice = decimal.Parse(position.Descendants("GrossPrice").Select(xml2 => xml2).FirstOrDefault().Value, CultureInfo.InvariantCulture.NumberFormat);
                documentPosition.PurchasePrice = decimal.Parse(position.Descendants("PurchaseNetPrice").Select(xml2 => xml2).FirstOrDefault().Value, CultureInfo.InvariantCulture.NumberFormat);
                // The net price reuses the offer's net retail price when the gross price is
                // unchanged. Otherwise it is derived from the gross price, e.g. gross 123 divided
                // by a multiplier of 1.23 gives 100.
                if (documentPosition.GrossPrice == offerItem.RetailGrossPrice)
                    documentPosition.Price = offerItem.RetailPrice;
                else
                {
                    documentPosition.Price = documentPosition.GrossPrice / offerItem.Product.VatRate.GetVatRateMultiplier();
                }
                documentPosition.PositionName = offerItem.ProductName;
                documentPosition.PositionCode = offerItem.OfferCode;
                documentPosition.Size = offerItem.Size;
                documentPosition.Container = offerItem.Container;
                documentPosition.VatRate = offerItem.Product.VatRate;
                documentPosition.Pkwiu = offerItem.Product.PKWIU;
                documentPosition.MeasureUnit = offerItem.Product.SaleMeasureUnit;
                documentPosition.OfferItemId = offerItem.Id;
                documentPosition.Document = document;
                documentPosition.PositionNumber = counter;
                // Quantity and discount are parsed with the invariant culture, like the prices.
                documentPosition.Quantity = decimal.Parse(position.Descendants("Quantity").Select(xml2 => xml2).FirstOrDefault().Value, CultureInfo.InvariantCulture.NumberFormat);
                documentPosition.Discount = decimal.Parse(position.Descendants("Discount").Select(xml2 => xml2).FirstOrDefault().Value, CultureInfo.InvariantCulture.NumberFormat);

                // Stock is looked up only when the Plus module is loaded and the position has an
                // offer id.
                if (ApplicationContext.PlusModuleLoaded && documentPosition.OfferItemId.HasValue)
                {
                    documentPosition.Stock = stockService.GetStockByOfferId(documentPosition.OfferItemId.Value);
                }

                document.Positions.Add(documentPosition);
                counter++;
            }

            // Totals are summed only after all positions have been added, from each position's own
            // computed values.
            document.TotalValue = document.Positions.Sum(item => item.TotalValue);
            document.NetTotalValue = document.Positions.Sum(item => item.TotalNetValue);

            // A CasualSell entry is always placed first, and the configured payment types are
            // added after it.
            document.PaymentsValues = new List<PossiblePaymentValue>()
            {
                new PossiblePaymentValue()
                {
                    PaymentType = PaymentTypes.CasualSell,
                    DisplayName = PaymentTypes.CasualSell.GetEnumDisplayString(ApplicationContext.CurrentCulture),
                    OwningDocument = document
                }
            };

            DocumentHelpers.AddPaymentTypesFromConfiguration(document, true);

            // Payments with a value of zero or less are skipped. Each positive value overwrites
            // the value of the first entry whose integer PaymentType equals the file's
            // PaymentType.
            foreach (XElement xElement in payments)
            {
                if (decimal.Parse(xElement.Descendants("Value").Select(xml2 => xml2).FirstOrDefault().Value, CultureInfo.InvariantCulture.NumberFormat) > decimal.Zero)
                {
                    PossiblePaymentValue paymentValue =
                    document.PaymentsValues
                    .Where(pv => (int)pv.PaymentType == int.Parse(xElement.Descendants("PaymentType").Select(xml2 => xml2).FirstOrDefault().Value))
                    .FirstOrDefault();
                    paymentValue.PaymentValue =
                        decimal.Parse(xElement.Descendants("Value").Select(xml2 => xml2).FirstOrDefault().Value, CultureInfo.InvariantCulture.NumberFormat);
                }
            }

            return document;
        }

        public override AccessRight RequiredAccessRight
        {
            get
            {
                return null;
            }
        }

    }
}
