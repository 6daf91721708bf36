/*
 * Turns the rows of an imported spreadsheet table into Plant products and saves them. The user
 * maps each field to one-based column numbers, with semicolons to join several columns, and can
 * skip a header row. The preview command opens the first data row in the plant editor.
 * PerformImportAction first builds a plant from every row without saving, to surface mapping
 * errors, then asks for confirmation. It then walks the rows again, settles name clashes with
 * existing products, saves each plant with an offer item and publishes both through
 * UpdatesNotifier. Both loops advance currentlyParsedRow, and CreateProduct uses it in its
 * messages.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.PlantsManagement.Services;
using Configuration = CalteNix.Addax.Config.Configuration;

namespace CalteNix.Addax.Products.Views.ViewModels
{
    public class PlantImportViewModel : EntityViewModel<Contractor>
    {
        /// <summary>
        /// Property names passed to RaisePropertyChanged by the setters below.
        /// </summary>
        public const string ProductNameColumnsProperty = "ProductNameColumns";

        public const string CodeColumnsProperty = "CodeColumns";

        public const string NetPriceColumnsProperty = "NetPriceColumns";

        public const string BulkNetPriceColumnsProperty = "BulkNetPriceColumns";

        public const string ImportedDataProperty = "ImportedData";

        public const string SkipRowProperty = "SkipRow";

        public const string ContainerColumnsProperty = "ContainerColumnsType";

        public const string OfferCodeColumnsProperty = "OfferCodeColumns";

        public const string PolishNameColumnsProperty = "PolishNameColumns";
        private static readonly ILog Log = LogManager.GetLogger(typeof (CalteNix.Addax.Contractors.Views.ViewModels.ContractorImportViewModel));
        /// <summary>
        /// Raw mapping texts typed by the user, such as "1" or "1;3"; GetColumnstFromInput parses
        /// them again on each use.
        /// </summary>
        private string productNameColumns;
        private string _codeColumns;
        private string _descriptionColumns;
        private string netPriceColumns;
        private string bulkNetPriceColumns;
        private string offerCodeColumns;
        private string polishNameColumns;

        private System.Data.DataTable importedData;
        private IPlantService plantService;
        private CalteNix.Addax.Service.IProductService productService;
        private Service.IOfferItemService offerItemService;

        /// <summary>
        /// Factory for the plant editor window; each preview asks it for a new window.
        /// </summary>
        private System.Func< CalteNix.Addax.PlantsManagement.Views.PlantEditView> createProductEditorView;

        /// <summary>
        /// When true, the first table row is treated as a header and is not imported.
        /// </summary>
        private bool skipRow;
        /// <summary>
        /// One-based row number used in messages. It counts the skipped header, so with SkipRow the
        /// first data row is reported as 2.
        /// </summary>
        private int currentlyParsedRow;

        public PlantImportViewModel(IPlantService plantService, CalteNix.Addax.Service.IProductService productService, System.Func<CalteNix.Addax.PlantsManagement.Views.PlantEditView> createProductEditorView, Service.IOfferItemService offerItemService)
        {
            this.plantService = plantService;
            this.productService = productService;
            this.offerItemService = offerItemService;
            this.createProductEditorView = createProductEditorView;
        }

        /// <summary>
        /// A new command object is created on every read of this property.
        /// </summary>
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
            // Needs at least one data row, or two rows with SkipRow, because the rows are indexed
            // before the try block below.
            var row = ImportedData.Rows[0];
            this.currentlyParsedRow = 1;
            if (SkipRow)
            {
                row = ImportedData.Rows[1];
                currentlyParsedRow++;
            }

            Plant product;
            try
            {
                // CreateProduct returns null after showing its own message when the name is empty
                // or a mapping is not numeric. A column number outside the row makes the DataRow
                // indexer throw IndexOutOfRangeException, which is caught here.
                product = CreateProduct(row);
            }
            catch (System.IndexOutOfRangeException ioORe)
            {
                Log.Error(ioORe);
                InteractionHelper.ShowErrorMessage("Zadeklarowany numer kolumny wykroczył poza dostępną ilość kolumn. Należy sprawdzić numery kolumn w polach czy zostały wprowadzone poprawnie.");
                return;
            }

            // Nothing in this method saves the previewed plant; it is only handed to the editor.
            var view = this.createProductEditorView();
            view.SetPlantForEdit(product);
            view.ShowDialog();
        }

        /// <summary>
        /// Makes two passes over the same rows. The first only builds plants, so bad rows are
        /// reported and out-of-range column numbers stop the import before anything is saved. The
        /// second builds them again and saves them. Each pass increments currentlyParsedRow once
        /// per row, including skipped ones, so messages name the right row.
        /// </summary>
        private void PerformImportAction()
        {
            var rowsEnumerator = ImportedData.Rows.GetEnumerator();
            this.currentlyParsedRow = 1;
            if (SkipRow)
            {
                // One MoveNext discards the header row, so the while loop's first MoveNext lands
                // on the first data row.
                rowsEnumerator.MoveNext();
                currentlyParsedRow++;
            }

            try
            {
            while (rowsEnumerator.MoveNext())
            {
                // Validation pass: the plant is built and then discarded.
                var product = CreateProduct((DataRow) rowsEnumerator.Current);
                if (product == null)
                {
                    InteractionHelper.ShowInformationMessage("Nie udało się utworzyć produktu na podstawie wiersza " +
                                                  currentlyParsedRow + ": " + ((DataRow)rowsEnumerator.Current)[0] + " ; " + ((DataRow)rowsEnumerator.Current)[1]);
                }
                currentlyParsedRow++;
            }
            
            }
            catch (System.IndexOutOfRangeException ioORe)
            {
                // Reaching this catch means the confirmation is never asked, so no row has been
                // saved.
                Log.Error(ioORe);
                InteractionHelper.ShowErrorMessage("Zadeklarowany numer kolumny wykroczył poza dostępną ilość kolumn. Należy sprawdzić numery kolumn w polach czy zostały wprowadzone poprawnie.");
                return;
            }
            // If the user declines, the method returns without saving and the dialog stays open.
            if (!InteractionHelper.ShowConfirmationQuestion("Czy kontynuować import?", InteractionHelper.ConfirmationType.YesNo))
                return;

            // A fresh enumerator is taken for the second pass, and the header skip is repeated so
            // the row numbers match the first pass.
            rowsEnumerator = ImportedData.Rows.GetEnumerator();
            this.currentlyParsedRow = 1;
            if (SkipRow)
            {
                rowsEnumerator.MoveNext();
                currentlyParsedRow++;
            }

            try
            {
                while (rowsEnumerator.MoveNext())
                {
                    var product = CreateProduct((DataRow) rowsEnumerator.Current);
                    if (product == null)
                    {
                        // Rows that fail to build are skipped; CreateProduct shows its message for
                        // them again.
                        currentlyParsedRow++;
                        continue;
                    }

                    // The name lookup selects one of four cases by IsPlant (positive marks a
                    // plant, as CreateProduct sets it to 1) and ActiveStatus (positive means
                    // active). With no match, the row falls through to the plain insert below.
                    var existingProduct = productService.GetProductByName(product.ProductName);
                    if (existingProduct != null && existingProduct.IsPlant > 0 && existingProduct.ActiveStatus > 0)
                    {
                        InteractionHelper.ShowInformationMessage("Produkt o nazwie: '" + product.ProductName + "' już istnieje, zostanie więc pominięty.");
                        currentlyParsedRow++;
                        continue;
                    }

                    // Inactive plant with the same name: it is reactivated in place with the
                    // imported Polish name and description, and it gets a new offer item. No
                    // second plant is inserted, and the imported code is not copied onto it.
                    if (existingProduct != null && existingProduct.IsPlant > 0 && existingProduct.ActiveStatus <= 0)
                    {
                        existingProduct.ActiveStatus = 1;
                        ((Plant) existingProduct).PolishName = product.PolishName;
                        existingProduct.Description = product.Description;
                        productService.SaveProduct(existingProduct);
                        
                        // Offer items are created with ActivityStatus Deleted and ActiveStatus 1;
                        // new plants below get the same pairing.
                        OfferItem item = new OfferItem() { ActivityStatus = OfferActiveTypes.Deleted, Product = existingProduct, ActiveStatus = 1 };
                        offerItemService.SaveOfferItem(item);

                        UpdatesNotifier.PublishAdd(existingProduct);
                        UpdatesNotifier.PublishAdd(item);

                        currentlyParsedRow++;
                        continue;
                    }

                    // An active non-plant product with this name blocks the row.
                    if (existingProduct != null && existingProduct.IsPlant <= 0 && existingProduct.ActiveStatus > 0)
                    {
                        InteractionHelper.ShowInformationMessage("Produkt o nazwie: '" + product.ProductName + "' już istnieje, zostanie więc pominięty.");
                        currentlyParsedRow++;
                        continue;
                    }

                    // Inactive non-plant product: the new plant takes over its category, units,
                    // supplier, subcategory, VAT rate and code. The old record is renamed, recoded
                    // and set to -1 so that its name and code become free.
                    if (existingProduct != null && existingProduct.IsPlant <= 0 && existingProduct.ActiveStatus <= 0)
                    {
                        product.ActiveStatus = 1;
                        product.Category = existingProduct.Category;
                        product.FiscalName = existingProduct.FiscalName;
                        product.OrderMeasureUnit = existingProduct.OrderMeasureUnit;
                        product.SaleMeasureUnit = existingProduct.SaleMeasureUnit;
                        product.Supplier = existingProduct.Supplier;
                        product.Subcategory = existingProduct.Subcategory;
                        product.VatRate = existingProduct.VatRate;
                        product.Code = existingProduct.Code;
                        // Example: "Rosa" becomes "RosaDEL"; if that name is taken, suffixes 1, 2
                        // and so on are tried until one is free, giving for instance "RosaDEL2".
                        // Code "A7" becomes "A7-", then "A7-1" and upward if "A7-" is taken.
                        existingProduct.ProductName += "DEL";
                        existingProduct.Code += "-";
                        existingProduct.ActiveStatus = -1;
                        if (productService.NameExist(existingProduct.ProductName))
                        {
                            int nameSuffix = 1;
                            while (productService.NameExist(existingProduct.ProductName + nameSuffix))
                                nameSuffix++;
                            existingProduct.ProductName = existingProduct.ProductName + nameSuffix;
                        }
                        while (productService.NameExist(existingProduct.ProductName))
                            existingProduct.ProductName = existingProduct.ProductName + 1;
                        if (productService.CodeExist(existingProduct.Code))
                        {
                            int codeSuffix = 1;
                            while (productService.CodeExist(existingProduct.Code + codeSuffix))
                                codeSuffix++;
                            existingProduct.Code = existingProduct.Code + codeSuffix;
                        }
                        // The old record is saved before the new plant, so the inherited code no
                        // longer counts as taken in the CodeExist check below.
                        productService.SaveProduct(existingProduct);
                    }

                    // An empty or taken code is replaced by the first unused positive integer. For
                    // example, if "1" and "2" exist but "3" does not, the plant gets "3".
                    if (productService.CodeExist(product.Code) || string.IsNullOrWhiteSpace(product.Code))
                    {
                        int codeNumber = 1;
                        while (productService.CodeExist(codeNumber.ToString()))
                            codeNumber++;
                        product.Code = codeNumber.ToString();
                    }
                    // The plant is saved before the offer item that references it.
                    plantService.SavePlant(product);
                    OfferItem offerItem = new OfferItem() { ActivityStatus = OfferActiveTypes.Deleted, Product = product, ActiveStatus = 1 };
                    offerItemService.SaveOfferItem(offerItem);

                    UpdatesNotifier.PublishAdd(product);
                    UpdatesNotifier.PublishAdd(offerItem);
                    currentlyParsedRow++;
                }
                // Reached only after every row has been handled; the dialog then closes through
                // the action the view assigned.
                InteractionHelper.ShowStatusWindow(DisplayingWindow);
                CloseAction();
            }
            catch (System.IndexOutOfRangeException ioORe)
            {
                Log.Error(ioORe);
                InteractionHelper.ShowErrorMessage("Zadeklarowany numer kolumny wykroczył poza dostępną ilość kolumn. Należy sprawdzić numery kolumn w polach czy zostały wprowadzone poprawnie.");
            }
        }

        /// <summary>
        /// Builds one Plant from a row. Fixed defaults come first: plant flag, the configured
        /// default VAT rate, piece unit and active status. The mapped text columns follow.
        /// errPrefix is updated before each field, so a FormatException from that field's column
        /// list reports the field and the row. Returns null on an empty name or a non-numeric
        /// mapping. IndexOutOfRangeException from a column number outside the row is left for the
        /// callers to handle.
        /// </summary>
        private Plant CreateProduct(DataRow row)
        {
            var errPrefix = "";
            var product = new Plant("", "", "", "", PlantTypes.Leafy, PlantShapes.InverselyConical,
                                    PlantColors.Blue, PlantColors.Blue, 0, 0, 0, 0, 0, 0, 0, false, false, "",
                                    SoilWetness.None);
            product.IsPlant = 1;
            // The configured value is cast straight to the VAT enum.
            product.VatRate = (VatRateTypes) Configuration.Root["OfferItems"]["DefaultPlantVatRate"].GetValue();
            product.SaleMeasureUnit = MeasureUnitTypes.Piece;
            product.Category = "";
            product.ActiveStatus = 1;
            try
            {
                errPrefix = string.Format("Niepoprawna wartość w polu Nazwa łacińska wiersz: {0}", currentlyParsedRow);
                 // A name mapped to several columns is joined with spaces; for example, "1;2" over
                 // cells "Rosa" and "canina" gives "Rosa canina".
                 string productName = GetValueFromRow(row, GetColumnstFromInput(ProductNameColumns));
                if (string.IsNullOrEmpty(productName))
                {
                    InteractionHelper.ShowErrorMessage(string.Format("W kolumnie przypisanej do pola nazwa produktu musi znajdować się wartość. Błąd w wierszu {0}", currentlyParsedRow));
                    return null;
                }
                product.ProductName = productName;

                errPrefix = string.Format("Niepoprawna wartość w polu Nazwa polska wiersz: {0}", currentlyParsedRow);

                // An empty mapping yields an empty string, so Polish name, code and description
                // may be left unmapped.
                product.PolishName = GetValueFromRow(row, GetColumnstFromInput(PolishNameColumns));

                errPrefix = string.Format("Niepoprawna wartość w polu Kod wiersz: {0}", currentlyParsedRow);
                product.Code = GetValueFromRow(row, GetColumnstFromInput(CodeColumns));

                errPrefix = string.Format("Niepoprawna wartość w polu Opis wiersz {0}", currentlyParsedRow);
                product.Description = GetValueFromRow(row, GetColumnstFromInput(DescriptionColumns));
            }
            catch (System.FormatException fe)
            {
                Log.Error(fe);
                InteractionHelper.ShowErrorMessage(errPrefix);
                return null;
            }

            return product;
        }

        /// <summary>
        /// Joins the given one-based columns of the row with single spaces, so column 1 reads
        /// row[0]. DBNull cells append as empty text. A column number of 0, or one above the column
        /// count, makes the indexer throw IndexOutOfRangeException. With numberValue, dots become
        /// commas: "12.5" returns "12,5".
        /// </summary>
        public string GetValueFromRow(DataRow row, List<int> columns, bool numberValue = false)
        {
            var productName = new StringBuilder();
            if (columns.Count == 0)
                return "";
            for (var i = 0; i < columns.Count; i++)
            {
                if(i > 0)
                    productName.Append(" ");
                var columnNumber = columns[i] - 1;
                productName.Append(row[columnNumber]);
            }

            if (numberValue)
            {
                return productName.ToString().Replace('.', ',');
            }
            else
                return productName.ToString();
        }

        /// <summary>
        /// Parses mapping text such as " 1; 3 " into [1, 3] by removing all whitespace and
        /// splitting on semicolons. Null or empty text gives an empty list. Whitespace-only text, a
        /// trailing semicolon or any non-numeric part makes int.Parse throw FormatException, which
        /// CreateProduct reports.
        /// </summary>
        private List<int> GetColumnstFromInput(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new List<int>();
            }
            text = Regex.Replace(text, @"\s+", "");
            var splitedColumns = text.Split(';');
            return splitedColumns.Select(int.Parse).ToList();
        }

        /// <summary>
        /// Setters of this pattern skip the notification when the value is unchanged.
        /// </summary>
        public virtual string ProductNameColumns
        {
            get { return this.productNameColumns; }
            set
            {
                if (value == this.productNameColumns) return;
                this.productNameColumns = value;
                this.RaisePropertyChanged(ProductNameColumnsProperty);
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

        public virtual string PolishNameColumns
        {
            get { return polishNameColumns; }
            set
            {
                if (value == polishNameColumns) return;
                polishNameColumns = value;
                RaisePropertyChanged(PolishNameColumnsProperty);
            }
        }

        /// <summary>
        /// This setter raises a notification on every assignment, even when the value is the same.
        /// </summary>
        public virtual string DescriptionColumns
        {
            get { return _descriptionColumns; }
            set
            {
                _descriptionColumns = value;
                RaisePropertyChanged(ContainerColumnsProperty);
            }
        }

        public virtual string CodeColumns
        {
            get { return _codeColumns; }
            set
            {
                if(value == _codeColumns) return;
                _codeColumns = value;
                RaisePropertyChanged(CodeColumnsProperty);
            }
        }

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

        /// <summary>
        /// Setting the table resets the mappings: name 1, description 2, code 3, offer code 4, bulk
        /// price 5, net price 7. Polish name and SkipRow keep their previous values.
        /// </summary>
        public DataTable ImportedData
        {
            get { return importedData; }
            set
            {
                importedData = value;
                this.ProductNameColumns = "1";
                this.DescriptionColumns = "2";
                this.CodeColumns = "3";
                this.NetPriceColumns = "7";
                this.BulkNetPriceColumns = "5";
                this.OfferCodeColumns = "4";
                RaisePropertyChanged(ImportedDataProperty);
            }
        }
    }
}
