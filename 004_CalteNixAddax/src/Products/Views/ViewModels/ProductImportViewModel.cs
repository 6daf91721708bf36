/*
 * Imports products from a DataTable whose columns the user maps to product fields by typing
 * 1-based column numbers. Setting ImportedData resets every mapping to a default column layout.
 * PreviewCommandAction builds a product from the first data row and shows it in a product editor
 * window. PerformImportAction makes a validation pass over all rows, asks whether to continue,
 * then makes a second pass that skips invalid rows and names already stored, saving each remaining
 * product with an offer item. CreateProduct, GetColumnstFromInput and GetValueFromRow turn a row
 * and the mapping strings into a product, sharing currentlyParsedRow for error messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Contractors.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Products.Views.ViewModels
{
    public class ProductImportViewModel : EntityViewModel<Contractor>
    {
        public const string ProductNameColumnsProperty = "ProductNameColumns";
        public const string CodeColumnsProperty = "CodeColumns";
        public const string NetPriceColumnsProperty = "NetPriceColumns";
        public const string BulkNetPriceColumnsProperty = "BulkNetPriceColumns";
        public const string ImportedDataProperty = "ImportedData";
        public const string SkipRowProperty = "SkipRow";
        public const string ContainerColumnsProperty = "ContainerColumnsType";
        public const string DescriptionColumnsProperty = "DescriptionColumns";
        public const string OfferCodeColumnsProperty = "OfferCodeColumns";

        private static readonly ILog Log = LogManager.GetLogger(typeof(ContractorImportViewModel));

        private string productNameColumns;
        private string _codeColumns;
        private string _descriptionColumns;
        private string netPriceColumns;
        private string bulkNetPriceColumns;
        private string offerCodeColumns;
        private DataTable importedData;
        private IProductService productService;
        private IOfferItemService offerItemService;
        private readonly Func<ProductEditorView> createProductEditorView;

        public ProductImportViewModel(IProductService productService, Func<ProductEditorView> createProductEditorView, IOfferItemService offerItemService)
        {
            this.productService = productService;
            this.offerItemService = offerItemService;
            this.createProductEditorView = createProductEditorView;
        }

        public ICommand PerformImport
        {
            get { return new ActionCommand(PerformImportAction); }
        }

        public ICommand PreviewCommand
        {
            get { return new ActionCommand(PreviewCommandAction); }
        }

        private void PreviewCommandAction()
        {
            // The first row is used unless SkipRow marks it as a header; in that case the second
            // row is previewed and reported as row 2.
            var monitor = ImportedData.Rows[0];
            currentlyParsedRow = 1;
            if (SkipRow)
            {
                monitor = ImportedData.Rows[1];
                currentlyParsedRow++;
            }

            var product = CreateProduct(monitor);

            var view = createProductEditorView();
            ((ProductEditorViewModel) view.DataContext).SetEntityForEdit(product);
            ((ProductEditorViewModel) view.DataContext).InEditMode = false;
            view.ShowDialog();
        }

        private void PerformImportAction()
        {
            // The first pass only builds products to surface problems; nothing is saved before the
            // user confirms.
            var enumerator = ImportedData.Rows.GetEnumerator();
            currentlyParsedRow = 1;
            if (SkipRow)
            {
                enumerator.MoveNext();
                currentlyParsedRow++;
            }

            while (enumerator.MoveNext())
            {
                var product = CreateProduct((DataRow) enumerator.Current);
                if (product == null)
                {
                    // This message follows any error CreateProduct already showed, and quotes at
                    // most the first two cells of the row.
                    InteractionHelper.ShowInformationMessage("Nie udało się utworzyć produktu na podstawie wiersza " + currentlyParsedRow + ": " + string.Join(" ; ", ((DataRow) enumerator.Current).ItemArray.Take(2)));
                }
                // currentlyParsedRow is 1-based and also counts the skipped header, so with
                // SkipRow set the first data row is reported as 2.
                currentlyParsedRow++;
            }

            if (!InteractionHelper.ShowConfirmationQuestion("Czy kontynuować import?",InteractionHelper.ConfirmationType.Custom)) return;
            
            // The enumerator is spent after the first pass, so the second pass needs a fresh one
            // and a reset counter.
            enumerator = ImportedData.Rows.GetEnumerator();
            currentlyParsedRow = 1;

            if (SkipRow)
            {
                enumerator.MoveNext();
                currentlyParsedRow++;
            }

            while (enumerator.MoveNext())
            {
                var product = CreateProduct((DataRow) enumerator.Current);
                if (product == null)
                {
                    // The counter is advanced on every path, including each skip, so messages stay
                    // aligned with the rows.
                    currentlyParsedRow++;
                    continue;
                }

                // A product whose name already exists is skipped after a notice rather than saved
                // twice.
                if (productService.NameExist(product.ProductName))
                {
                    InteractionHelper.ShowInformationMessage("Produkt o nazwie: '" + product.ProductName + "' już istnieje, zostanie więc pominięty.");
                    currentlyParsedRow++;
                    continue;
                }

                // The product is saved before the offer item that references it, and both are then
                // published as additions.
                productService.SaveProduct(product);
                var offerItem = new OfferItem
                {
                    ActivityStatus = Enumerations.OfferActiveTypes.Deleted,
                    Product = product,
                    ActiveStatus = 1
                };
                offerItemService.SaveOfferItem(offerItem);

                UpdatesNotifier.PublishAdd(product, true);
                UpdatesNotifier.PublishAdd(offerItem, true);

                currentlyParsedRow++;



            }
            InteractionHelper.ShowStatusWindow(DisplayingWindow,InteractionHelper.ConfirmationType.Save);
            CloseAction();
        }

        private Product CreateProduct(DataRow row)
        {
            var message = "";
            var product = new Product();
            // Every product starts with the configured default VAT rate, the piece unit, an empty
            // category and ActiveStatus 1. Only name, code and description come from the row.
            product.VatRate = (Enumerations.VatRateTypes)  Config.Configuration.Root["OfferItems"]["DefaultProductVatRate"].GetValue();
            product.SaleMeasureUnit = Enumerations.MeasureUnitTypes.Piece;
            product.Category = "";
            product.ActiveStatus = 1;

            try
            {
                // message is set before each field so the catch blocks report the field and row
                // that failed.
                message = "Niepoprawna wartość w polu NazwaProduktu wiersz: " + currentlyParsedRow;
                string productName = GetValueFromRow(row, GetColumnstFromInput(ProductNameColumns));
                // An empty name makes the row invalid: an error is shown and null is returned.
                if (string.IsNullOrEmpty(productName))
                {
                    InteractionHelper.ShowErrorMessage("W kolumnie przypisanej do pola nazwa produktu musi znajdować się wartość. Błąd w wierszu " + currentlyParsedRow);
                    return null;
                }

                product.ProductName = productName;


                message = "Niepoprawna wartość w polu Kod wiersz: " + currentlyParsedRow;
                product.Code = GetValueFromRow(row, GetColumnstFromInput(CodeColumns));

                message = "Niepoprawna wartość w polu Opis wiersz " + currentlyParsedRow;
                product.Description = GetValueFromRow(row, GetColumnstFromInput(DescriptionColumns));
            }
            catch (FormatException ex)
            {
                // A non-numeric mapping throws FormatException in int.Parse. A column number of 0
                // or one past the row's width throws IndexOutOfRangeException from the row
                // indexer. Both are logged and shown, and the row yields null.
                Log.Error(ex);
                InteractionHelper.ShowErrorMessage(message);
                return null;
            }
            catch (IndexOutOfRangeException ex)
            {
                Log.Error(ex);
                InteractionHelper.ShowErrorMessage(message);
                return null;
            }
            return product;
        }

        public string GetValueFromRow(DataRow row, List<int> columns, bool numberValue = false)
        {
            var result = new StringBuilder();
            // An empty mapping yields an empty string rather than reading any column.
            if (columns.Count == 0)
                return "";
            for (int i = 0; i < columns.Count; i++)
            {
                if (i > 0)
                    result.Append(" ");

                // Mapping numbers are 1-based, so the mapping '1;3' on a row [A, B, C] gives 'A
                // C'.
                int columnId = columns[i] - 1;
                result.Append(row[columnId]);
            }
            // With numberValue set, dots become commas; for example, '12.50' becomes '12,50'.
            if (numberValue) return result.ToString().Replace('.', ',');
            return result.ToString();
        }

        private List<int> GetColumnstFromInput(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new List<int>();
            }

            // All whitespace is removed before splitting, so ' 1 ; 3 ' parses to [1, 3]. A null or
            // empty mapping returns an empty list, while a whitespace-only one reaches int.Parse
            // and throws FormatException.
            text = Regex.Replace(text, @"\s+", "");
            var columns = text.Split(';');
            return columns.Select(int.Parse).ToList();
        }

        public virtual string ProductNameColumns
        {
            get { return productNameColumns; }
            set
            {
                if (value == productNameColumns) return;
                productNameColumns = value;
                RaisePropertyChanged(ProductNameColumnsProperty);
            }
        }

        public virtual string OfferCodeColumns
        {
            get { return offerCodeColumns; }
            set
            {
                if (value == offerCodeColumns) return;
                offerCodeColumns = value;
                RaisePropertyChanged(OfferCodeColumnsProperty);
            }
        }

        public virtual string DescriptionColumns
        {
            get { return _descriptionColumns; }
            set
            {
                // Unlike the other mapping setters, this one raises the change notification even
                // when the value is unchanged.
                _descriptionColumns = value;
                RaisePropertyChanged(DescriptionColumnsProperty);
            }
        }

        public virtual string CodeColumns
        {
            get { return _codeColumns; }
            set
            {
                if (value == _codeColumns) return;
                _codeColumns = value;
                RaisePropertyChanged(CodeColumnsProperty);
            }
        }

        private bool skipRow;
        /// <summary>
        /// Row number shared by the import passes and CreateProduct's error messages.
        /// </summary>
        private int currentlyParsedRow;

        public virtual bool SkipRow
        {
            get { return skipRow; }
            set
            {
                if (value == skipRow) return;
                skipRow = value;
                RaisePropertyChanged(SkipRowProperty);
            }
        }


        public virtual string NetPriceColumns
        {
            get { return netPriceColumns; }
            set
            {
                if (value == netPriceColumns) return;
                netPriceColumns = value;
                RaisePropertyChanged(NetPriceColumnsProperty);
            }
        }

        public virtual string BulkNetPriceColumns
        {
            get { return bulkNetPriceColumns; }
            set
            {
                if (value == bulkNetPriceColumns) return;
                bulkNetPriceColumns = value;
                RaisePropertyChanged(BulkNetPriceColumnsProperty);
            }
        }

        public DataTable ImportedData
        {
            get { return importedData; }
            set
            {
                // Assigning a new table resets all six column mappings to defaults, overwriting
                // any the user typed earlier.
                importedData = value;

                ProductNameColumns = "1";
                DescriptionColumns = "2";
                CodeColumns = "3";
                NetPriceColumns = "7";
                BulkNetPriceColumns = "5";
                OfferCodeColumns = "4";

                RaisePropertyChanged(ImportedDataProperty);
            }
        }
    }
}
