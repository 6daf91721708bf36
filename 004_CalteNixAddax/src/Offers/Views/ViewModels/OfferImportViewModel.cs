/*
 * Imports offer items from a DataTable in which the user maps each field to one or more 1-based
 * column numbers separated by semicolons. Preview builds an item from the first data row and shows
 * it read-only in a new editor window. Import makes two passes over the rows. The first pass stops
 * at any row error except an unknown product and collects the unknown product names. After the
 * user confirms, the second pass saves and publishes every row that builds. The row counter, the
 * continue flag and the unknown-name list are shared between CreateOfferItem and the two actions.
 * Assigning a table resets the main column mappings to defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Expression.Interactivity.Core;
using Microsoft.Win32;
using CalteNix.Addax.Contractors.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.InterfaceTools;
using System.Text.RegularExpressions;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Products.Entities;
using System.Text;

namespace CalteNix.Addax.Offers.Views.ViewModels {
    /// <summary>
    /// This class handles the logic of the offer import view.
    /// </summary>
    /// <seealso cref="CalteNix.Addax.Controls.EntityViewModel{CalteNix.Addax.Entities.Contractor}" />
    public class OfferImportViewModel : EntityViewModel<Contractor> {

        /// <summary>
        /// A private logger.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ContractorImportViewModel));

        //Fields
        private string productNameColumns;
        /// <summary>
        /// Each mapping string holds column numbers such as "1;3". An empty or null mapping yields
        /// an empty value for that field.
        /// </summary>
        private string sizeColumns;
        private string containerColumns;
        private string netPriceColumns;
        private string offerCodeColumns;
        private string offerCountryCodeColumns;
        private string offerSerialNumberColumns;
        private DataTable importedData;

        //PropertyChanged notifications
        /// <summary>
        /// The product name columns property changed identifier.
        /// </summary>
        public const string ProductNameColumnsProperty = "ProductNameColumns";
        /// <summary>
        /// The size columns property changed identifier.
        /// </summary>
        public const string SizeColumnsProperty = "SizeColumns";
        /// <summary>
        /// The net price columns property changed identifier.
        /// </summary>
        public const string NetPriceColumnsProperty = "NetPriceColumns";
        /// <summary>
        /// The imported data property changed.
        /// </summary>
        public const string ImportedDataProperty = "ImportedData";
        /// <summary>
        /// The skip row property changed.
        /// </summary>
        public const string SkipRowProperty = "SkipRow";
        /// <summary>
        /// The container columns property changed.
        /// </summary>
        public const string ContainerColumnsProperty = "ContainerColumns";
        /// <summary>
        /// The offer code columns property changed.
        /// </summary>
        public const string OfferCodeColumnsProperty = "OfferCodeColumns";
        /// <summary>
        /// The offer serial number columns property changed.
        /// </summary>
        public const string OfferSerialNumberColumnsProperty = "OfferSerialNumberColumns";
        /// <summary>
        /// The offer country code columns property changed.
        /// </summary>
        public const string OfferCountryCodeColumnsProperty = "OfferCountryCodeColumns";


        /// <summary>
        /// The offer item service.
        /// </summary>
        private IOfferItemService offerItemService;
        private Func<OfferItemEditorView> createOfferItemEditorView;
        private bool skipRow;
        /// <summary>
        /// Row number used in error messages. It counts a skipped header row, so with SkipRow on
        /// the first data row is reported as 2.
        /// </summary>
        private int currentlyParsedRow;
        private ProductList productList;
        /// <summary>
        /// Collects the names that match no catalogue product. It is cleared at the start of each
        /// import.
        /// </summary>
        private List<string> unknownProducts;
        /// <summary>
        /// Set by CreateOfferItem. It is true only when the last row failed because its product was
        /// unknown, which tells callers to go on instead of aborting.
        /// </summary>
        private bool continueImport;

        /// <summary>
        /// The factory is called once per preview, so each preview gets a fresh editor window.
        /// </summary>
        public OfferImportViewModel(IOfferItemService offerItemService, Func<OfferItemEditorView> createOfferItemEditorView, ProductList productList) {
            this.offerItemService = offerItemService;
            this.productList = productList;
            this.createOfferItemEditorView = createOfferItemEditorView;
            unknownProducts = new List<string>();
        }

        /// <summary>
        /// Each read builds a new command over the same action.
        /// </summary>
        public ICommand PerformImport {
            get {
                return new ActionCommand(PerformImportAction);
            }
        }

        public ICommand PreviewCommand {
            get {
                return new ActionCommand(PreviewCommandAction);
            }
        }

        /// <summary>
        /// Previews row 0, or row 1 when the first row is a header, and numbers it accordingly.
        /// </summary>
        private void PreviewCommandAction() {
            var row = ImportedData.Rows[0];
            currentlyParsedRow = 1;
            if (SkipRow) {
                row = ImportedData.Rows[1];
                currentlyParsedRow++;
            }
            var offerItem = CreateOfferItem(row);
            if (offerItem == null) {
                // Only unknown products need a message here; every other failure was already
                // reported inside CreateOfferItem.
                if (continueImport)
                    InteractionHelper.ShowWarningMessage("Nazwa " + GetValueFromRow(row, GetColumnstFromInput(ProductNameColumns)) + " nie została znaleziona w katalogu. Zaleca się poprawienie nazw w importowanych elementach oferty na istniejące w katalogu, lub utworzenie brakujących produktów.");
                return;
            }
            // InEditMode is set to false after the entity is loaded, so the item is shown for
            // viewing only.
            var offerItemEditorView = createOfferItemEditorView();
            ((OfferItemEditorViewModel)offerItemEditorView.DataContext).SetEntityForEdit(offerItem);
            ((OfferItemEditorViewModel)offerItemEditorView.DataContext).InEditMode = false;
            offerItemEditorView.ShowDialog();
        }

        /// <summary>
        /// The first pass only validates and builds items, saving nothing. It returns on the first
        /// row that fails for any reason other than an unknown product, so one bad price or column
        /// mapping aborts the whole import before anything is stored.
        /// </summary>
        private void PerformImportAction() {
            unknownProducts.Clear();
            var recordEnum = ImportedData.Rows.GetEnumerator();
            currentlyParsedRow = 1;
            if (SkipRow) {
                recordEnum.MoveNext();
                currentlyParsedRow++;
            }
            while (recordEnum.MoveNext()) {
                var offerItem = CreateOfferItem((DataRow)recordEnum.Current);
                // The counter advances only when parsing continues, so it stays correct for the
                // next row's messages.
                if (offerItem == null && !continueImport) return;
                else currentlyParsedRow++;
            }
            // Unknown names are joined with ";" into the question. Declining the question ends the
            // import with nothing saved.
            if (unknownProducts.Count > 0) {
                var sb = new StringBuilder();
                foreach(var up in unknownProducts) {
                    sb.Append(up + ";");
                }
                var result = InteractionHelper.ShowConfirmationQuestion("Następująca lista produktów nie została znaleziona w bazie produktów. Nie będzie możliwe utworzenie elementów oferty dla tych wierszy: " + sb + "Czy chcesz kontynuować import? Zaleca się poprawienie nazw na istniejące w katalogu lub dodanie produktów do katalogu.", InteractionHelper.ConfirmationType.Custom);
                if (result == false)
                    return;
            }
            // The second pass starts again from the top with the same header skip and numbering.
            // Because the first pass already stopped on any other error, a row that fails here can
            // only have an unknown product. Its name is added to the list again, but the list is
            // no longer read.
            recordEnum = ImportedData.Rows.GetEnumerator();
            currentlyParsedRow = 1;
            if (SkipRow) {
                recordEnum.MoveNext();
                currentlyParsedRow++;
            }
            while (recordEnum.MoveNext()) {
                var offerItem = CreateOfferItem((DataRow)recordEnum.Current);
                // The counter is still advanced for skipped rows so that later row numbers stay
                // aligned.
                if (offerItem == null) {
                    currentlyParsedRow++;
                    continue;
                }
                // Each item is saved, and the addition is then announced so other views can pick
                // it up.
                offerItemService.SaveOfferItem(offerItem);
                UpdatesNotifier.PublishAdd(offerItem, true);
                currentlyParsedRow++;
            }
            InteractionHelper.ShowStatusWindow(DisplayingWindow, InteractionHelper.ConfirmationType.Save);

            CloseAction();
        }

        /// <summary>
        /// Builds an unsaved active item from one row, or returns null after reporting the problem.
        /// Before each field is read, imessage is set to that field's error text. An exception
        /// caught below therefore names the field and row that were being processed. Exceptions
        /// other than the three caught types propagate to the caller.
        /// </summary>
        private OfferItem CreateOfferItem(DataRow row) {
            string imessage = "";
            continueImport = false;
            OfferItem offerItem = new OfferItem {
                ActivityStatus = OfferActiveTypes.Active,
                ActiveStatus = 1
            };
            
            try {
                // Resetting the flag at the top ensures that a stale true from an earlier row
                // never lets a different failure pass as an unknown product.
                imessage = string.Format("Niepoprawna wartość w polu NazwaProduktu wiersz: {0}", currentlyParsedRow);
                var productName = GetValueFromRow(row, GetColumnstFromInput(ProductNameColumns));
                if (string.IsNullOrEmpty(productName)) {
                    InteractionHelper.ShowErrorMessage(string.Format("W kolumnie przypisanej do pola nazwa produktu musi znajdować się wartość. Błąd w wierszu {0}", currentlyParsedRow));
                    return null;
                }
                // Names match case-insensitively, ignoring apostrophes and spaces, so "O'Brien X"
                // equals "obrienx". SingleOrDefault throws InvalidOperationException when two
                // catalogue names normalise to the same value, and that exception is reported as
                // an error for the row.
                var product = productList.Items.SingleOrDefault(pr => pr.ProductName.ToLower().Replace("'", "").Replace(" ", "") == productName.ToLower().Replace("'", "").Replace(" ", ""));
                // An unknown product does not raise an error message here; the name is collected
                // so all missing products can be reported together.
                if (product == null) { unknownProducts.Add(productName); continueImport = true; return null; }
                offerItem.Product = product;
                imessage = string.Format("Niepoprawna wartość w polu Wielkość wiersz: {0}", currentlyParsedRow);
                offerItem.Size = GetValueFromRow(row, GetColumnstFromInput(SizeColumns));
                imessage = string.Format("Niepoprawna wartość w polu Pojemnik wiersz {0}", currentlyParsedRow);
                offerItem.Container = GetValueFromRow(row, GetColumnstFromInput(ContainerColumns));
                imessage = string.Format("Niepoprawna wartość w polu Kod Oferty wiersz {0}", currentlyParsedRow);
                offerItem.OfferCode = GetValueFromRow(row, GetColumnstFromInput(OfferCodeColumns));
                imessage = string.Format("Niepoprawna wartość w polu Cena detaliczna netto wiersz {0}", currentlyParsedRow);
                decimal dec;
                // The price column is optional. When it has text, that text, with dots turned into
                // commas, must parse as a decimal, otherwise the row is rejected with its own
                // message instead of the generic one.
                if (!string.IsNullOrEmpty(GetValueFromRow(row, GetColumnstFromInput(NetPriceColumns))) && !decimal.TryParse(GetValueFromRow(row, GetColumnstFromInput(NetPriceColumns), true), out dec)) {
                    InteractionHelper.ShowErrorMessage(string.Format("W kolumnie przypisanej do pola Cena detaliczna netto muszą znajdować się poprawne ceny. Błąd w wierszu {0}", currentlyParsedRow));
                    return null;
                }
                imessage = string.Format("Niepoprawna wartość w polu Kraj Źródłowy wiersz {0}", currentlyParsedRow);
                offerItem.SourceCountry = GetValueFromRow(row, GetColumnstFromInput(OfferCountryCodeColumns));
                imessage = string.Format("Niepoprawna wartość w polu Kod Identyfikacyjny wiersz {0}", currentlyParsedRow);
                offerItem.SerialNumber = GetValueFromRow(row, GetColumnstFromInput(OfferSerialNumberColumns));

                if (!string.IsNullOrEmpty(GetValueFromRow(row, GetColumnstFromInput(NetPriceColumns)))) {
                    // The gross price is the net price times the VAT multiplier of the product's
                    // rate, rounded to 2 places. For example, a multiplier of 1.23 turns 10.00
                    // into 12.30.
                    offerItem.RetailPrice = decimal.Parse(GetValueFromRow(row, GetColumnstFromInput(NetPriceColumns), true));
                    offerItem.RetailGrossPrice = Math.Round(offerItem.RetailPrice * EnumHelper.GetVatRateMultiplier(offerItem.Product.VatRate), 2);
                }
                // Runs even when no price column is mapped, so the dependent prices are derived
                // from the item's current values.
                OfferItemHelper.RecalculateRetailPrices(offerItem);
            }
            catch (FormatException fe) {
                // Raised by int.Parse on a mapping such as "1;a" or "1;", or by the decimal parse
                // of the price.
                Log.Error(fe);
                InteractionHelper.ShowErrorMessage(imessage);
                return null;
            }
            catch (InvalidOperationException ioe) {
                // Raised by SingleOrDefault when more than one catalogue name normalises to the
                // imported name.
                Log.Error(ioe);
                InteractionHelper.ShowErrorMessage(imessage);
                return null;
            }
            catch (IndexOutOfRangeException ie) {
                // Raised when a mapped column number lies outside the row, including "0", which
                // becomes index -1.
                Log.Error(ie);
                InteractionHelper.ShowErrorMessage(imessage);
                return null;
            }
            return offerItem;
        }

        /// <summary>
        /// Joins the cells of the listed 1-based columns with single spaces. For example, columns
        /// [1, 3] over "Rose", "x", "Red" give "Rose Red". A DBNull cell contributes an empty
        /// string, and an empty column list returns "" without touching the row.
        /// </summary>
        public string GetValueFromRow(DataRow row, List<int> columns, bool numberValue = false) {
            StringBuilder sb = new StringBuilder();
            if (columns.Count == 0) return "";
            for (int i = 0; i < columns.Count; i++) {
                if (i > 0) sb.Append(" ");
                int index = columns[i] - 1;
                sb.Append(row[index]);
            }
            if (numberValue) {
                // Number values get every dot replaced by a comma before parsing, so "12.50"
                // becomes "12,50".
                return sb.ToString().Replace('.',',');
            }
            else
                return sb.ToString();
        }

        /// <summary>
        /// Gets the columnst from input.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        private List<int> GetColumnstFromInput(string text) {
            // A null or empty mapping gives no columns, which GetValueFromRow turns into an empty
            // value.
            if (string.IsNullOrEmpty(text))
                return new List<int>();
            // All whitespace is removed first, so " 1 ; 3 " parses as [1, 3]. A trailing ";"
            // leaves an empty piece, which int.Parse rejects with a FormatException.
            text = Regex.Replace(text, @"\s+", "");
            var split = text.Split(';');
            return split.Select(int.Parse).ToList();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the product name columns.
        /// </summary>
        /// <value>
        /// The product name columns.
        /// </value>
        public virtual string ProductNameColumns {
            get {
                return productNameColumns;
            }
            set {
                if (value == productNameColumns) return;
                productNameColumns = value;
                RaisePropertyChanged(ProductNameColumnsProperty);
            }
        }

        public virtual string OfferCodeColumns {
            get {
                return offerCodeColumns;
            }
            set {
                if (value == offerCodeColumns) return;
                offerCodeColumns = value;
                RaisePropertyChanged(OfferCodeColumnsProperty);
            }
        }
        public virtual string ContainerColumns {
            get {
                return containerColumns;
            }
            set {
                // Unlike the other setters, this one raises the notification even when the value
                // has not changed.
                containerColumns = value;
                RaisePropertyChanged(ContainerColumnsProperty);
            }
        }
        /// <summary>
        /// Gets or sets the size columns.
        /// </summary>
        /// <value>
        /// The size columns.
        /// </value>
        public virtual string SizeColumns {
            get {
                return sizeColumns;
            }
            set {
                if (value == sizeColumns) return;
                sizeColumns = value;
                RaisePropertyChanged(SizeColumnsProperty);
            }
        }

        public virtual string OfferSerialNumberColumns {
            get {
                return offerSerialNumberColumns;
            }
            set {
                if (value == offerSerialNumberColumns) return;
                offerSerialNumberColumns = value;
                RaisePropertyChanged(OfferSerialNumberColumnsProperty);
            }
        }
        public virtual string OfferCountryCodeColumns {
            get {
                return offerCountryCodeColumns;
            }
            set {
                if (value == offerCountryCodeColumns) return;
                offerCountryCodeColumns = value;
                RaisePropertyChanged(OfferCountryCodeColumnsProperty);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [skip row].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [skip row]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool SkipRow {
            get {
                return skipRow;
            }
            set {
                if (value == skipRow) return;
                skipRow = value;
                RaisePropertyChanged(SkipRowProperty);
            }
        }

        /// <summary>
        /// Gets or sets the net price columns.
        /// </summary>
        /// <value>
        /// The net price columns.
        /// </value>
        public virtual string NetPriceColumns {
            get {
                return netPriceColumns;
            }
            set {
                if (value == netPriceColumns) return;
                netPriceColumns = value;
                RaisePropertyChanged(NetPriceColumnsProperty);
            }
        }

        /// <summary>
        /// Gets or sets the imported data.
        /// </summary>
        /// <value>
        /// The imported data.
        /// </value>
        public DataTable ImportedData {
            get { 
                return importedData; 
            }
            set { 
                // Each new table resets the product name, container, size, net price and offer
                // code mappings to columns 1 to 5. The country code and serial number mappings and
                // SkipRow keep their previous values. The table notification is raised last, after
                // the mapping notifications.
                importedData = value;
                ProductNameColumns = "1";
                ContainerColumns = "2";
                SizeColumns = "3";
                NetPriceColumns = "4";
                OfferCodeColumns = "5";
                RaisePropertyChanged(ImportedDataProperty);
            }
        }

        #endregion
    }
}
