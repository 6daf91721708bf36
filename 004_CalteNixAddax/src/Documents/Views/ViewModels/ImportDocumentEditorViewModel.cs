/*
 * Walks an imported table one row at a time and turns each row into a proposed document position
 * and offer item. The proposal is matched by name similarity against a prepared offer list and
 * filled into CreatedDocumentPosition, which the user confirms into CurrentEntity.Positions.
 * Setting ImportedData starts the walk. NextCommand adds a position and advances, IgnoreCommand
 * advances without adding, and BackCommand steps back and reloads any position saved for that row.
 * When the rows run out, the document goes to a document editor and this window closes.
 * ColumnSchema and FirstColumnHeader must be set before ImportedData, because its setter reads
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Import;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Offers.Views;
using CalteNix.Addax.Offers.Views.ViewModels;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.Products.Entities;
using Autofac;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;

using CalteNix.Addax.Users;
using System.Windows;
using CalteNix.Addax.Config;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class ImportDocumentEditorViewModel : EntityViewModel<Addax.Entities.Document>
    {
        public const string CreatedDocumentPositionProperty = "CreatedDocumentPosition";
        public const string AnalyzedRowDataProperty = "AnalysedRowData";
        public const string SelectedOfferItemProperty = "SelectedOfferItem";
        public const string CurrentDocumentPositionPriceProperty = "CurrentDocumentPositionPrice";
        public const string OfferItemListProperty = "OfferItemList";
        public const string ImportedDataProperty = "ImportedData";
        public const string CurrentPropositionsProperty = "CurrentPropositions";
        public const string GeneratedDocumentPositionProperty = "GeneratedDocumentPosition";
        public const string GeneratedOfferItemProperty = "GeneratedOfferItem";
        private DocumentPosition createdDocumentPosition;
        private List<OfferItem> currentPropositions;
        private DataTable analysedRowData;
        private OfferItem selectedOfferItem;
        private IList<OfferItem> offerItemList;
        private DocumentPosition generatedDocumentPosition;
        private DataTable importedData;
        private DocumentEditorFactory documentEditorFactory;
        private OfferItem generatedOfferItem;
        private Func<OfferItemEditorView> createOfferItemEditor;
        private ProductList productList;
        private IPlantService plantService;
        private IStockService stockService;
        /// <summary>
        /// Maps a row index of ImportedData to the position added for that row, so stepping back
        /// can refill the editor. Confirming a row again replaces its entry here, while every added
        /// position stays in CurrentEntity.Positions.
        /// </summary>
        private Dictionary<int, DocumentPosition> positionsByRow = new Dictionary<int, DocumentPosition>();

        public ImportDocumentEditorViewModel(OfferItemList offerItemList, ProductList productList,
            DocumentEditorFactory documentEditorFactory, Func<OfferItemEditorView> createOfferItemEditor, IPlantService plantService, IStockService stockService)
        {
            // The autofill list is built first. Then a fresh position numbered 1 is made for
            // CurrentEntity and becomes the one edited for the first row.
            PrepareItemsForAutoFill(offerItemList, productList);
            CreatedDocumentPosition = DocumentHelpers.GetNewDocumentPosition(CurrentEntity);
            CreatedDocumentPosition.PositionNumber = 1;
            this.documentEditorFactory = documentEditorFactory;
            this.createOfferItemEditor = createOfferItemEditor;
            this.productList = productList;
            this.plantService = plantService;
            this.stockService = stockService;
        }

        public virtual DataTable ImportedData
        {
            get
            {
                return importedData;
            }
            set
            {
                if (value == importedData)
                    return;
                importedData = value;
                RaisePropertyChanged(ImportedDataProperty);

                // DataTable.Clone copies only the columns, so AnalysedRowData starts empty and
                // then holds exactly one row. A table with one row or none leaves AnalysedRowData
                // null and stops here.
                if (importedData.Rows.Count > 1)
                    AnalysedRowData = ImportedData.Clone();
                else
                {
                    AnalysedRowData = null;
                    return;
                }
                // With a header row the walk starts at row 1, and otherwise at row 0.
                CurrentRowNumber = 0;

                if (FirstColumnHeader)
                {
                    if (importedData.Rows.Count > 1)
                        CurrentRowNumber++;
                    else
                    {
                        AnalysedRowData = null;
                        return;
                    }
                }
                // ItemArray copies the row's values into the single-row table that the
                // DocumentHelpers generators read.
                AnalysedRowData.Rows.Add(importedData.Rows[CurrentRowNumber].ItemArray);

                // Only the generated position and offer item are built here. Matching against
                // OfferItemList happens in AnalyseGeneratedDocumentPosition, which the row moves
                // call.
                GeneratedDocumentPosition = DocumentHelpers.GenerateDocumentPositionFromRow(AnalysedRowData, ColumnSchema);
                GeneratedOfferItem = DocumentHelpers.GenerateOfferItem(AnalysedRowData, ColumnSchema, productList);
            }
        }

        public ICommand NextCommand
        {
            get
            {
                // Each read returns a new ActionCommand around the method, and no command state is
                // kept between reads.
                return new ActionCommand(AddDocumentPositionAndMoveToNextRow);
            }
        }

        public ICommand IgnoreCommand
        {
            get
            {
                return
                    new ActionCommand(MoveToNextRow);
            }
        }

        public ICommand BackCommand
        {
            get
            {
                return
                    new ActionCommand(MoveBackToPreviousRow);
            }
        }

        public ICommand SaveOfferItemCommand
        {
            get
            {
                return
                    new ActionCommand(SaveOfferItem);
            }
        }

        /// <summary>
        /// Resolves the generated offer item's product, then edits the item in the offer item
        /// editor dialog. CurrentPropositions must already be set, as
        /// AnalyseGeneratedDocumentPosition leaves it.
        /// </summary>
        private void SaveOfferItem()
        {
            
            OfferItemEditorView offerItemEditorView;
            // Only a product with a null Id goes through the replace or save steps below.
            if (GeneratedOfferItem.Product.Id == null)
            {
                if (CurrentPropositions.Count > 0)
                {
                    // Only the top proposition is compared, and its similarity must be above 0.8.
                    // An exact 0.8 is not offered.
                    if (StringDistance.similarity(CurrentPropositions.First().ProductName, GeneratedOfferItem.ProductName) > 0.8)
                    {
                        var proposedProduct = CurrentPropositions.First().Product;
                        if (InteractionHelper.ShowConfirmationQuestion(
                                string.Format(DocumentStrings.ReplaceSimilarProductPlant, GeneratedOfferItem.ProductName,
                                              proposedProduct.ProductName), InteractionHelper.ConfirmationType.Custom))
                        {
                            GeneratedOfferItem.Product = proposedProduct;
                        }
                    }
                }

                // Checked again because an accepted proposed product may already carry an Id, and
                // then no new plant is offered.
                if (GeneratedOfferItem.Product.Id == null)
                {
                    if (InteractionHelper.ShowConfirmationQuestion(
                                string.Format(DocumentStrings.SaveProductPlant, GeneratedOfferItem.ProductName),
                                InteractionHelper.ConfirmationType.Custom))
                    {
                        // The casts require the generated product to be a Plant; otherwise they
                        // throw InvalidCastException. The new code is generated from the product
                        // name with plantService.
                        GeneratedOfferItem.Product.Code = AdditionalTools.GenerateCode(GeneratedOfferItem.ProductName,plantService);
                        ((Plant)GeneratedOfferItem.Product).PolishName = GeneratedOfferItem.Product.ProductName;
                        plantService.SavePlant((Plant)GeneratedOfferItem.Product);

                        UpdatesNotifier.PublishAdd(GeneratedOfferItem.Product, true);
                    }

                }

            }

            // The offer code is filled only when it is empty and the product has a code. It is the
            // product code followed by the retail price text, culture-formatted: code "AB1" with
            // price 12.50 gives "AB112.50" where the decimal separator is a dot.
            if (GeneratedOfferItem.Product.Id != null)
                if (string.IsNullOrWhiteSpace(GeneratedOfferItem.OfferCode) &&
                !string.IsNullOrWhiteSpace(GeneratedOfferItem.Product.Code))
            {
                GeneratedOfferItem.OfferCode = GeneratedOfferItem.Product.Code + GeneratedOfferItem.RetailPrice.ToString();
            }

            // The dialog is modal. After it closes, a non-null Id on the item is the signal to add
            // it to the lists below.
            offerItemEditorView = createOfferItemEditor();                                               
            ((OfferItemEditorViewModel)offerItemEditorView.DataContext).SetEntityForEdit(GeneratedOfferItem);
            offerItemEditorView.ShowDialog();

            if (GeneratedOfferItem.Id != null)
            {
                UpdatesNotifier.PublishAdd(GeneratedOfferItem, true);
                CurrentPropositions.Add(GeneratedOfferItem);
                // ToList yields a new list instance, so the setter's reference check passes and
                // the change notification is raised after the in-place Add.
                CurrentPropositions = CurrentPropositions.ToList();
                OfferItemList.Add(GeneratedOfferItem);
                // The null step runs the setter's empty branch, which resets
                // CreatedDocumentPosition. The second step fills it from the saved item, and each
                // step raises the selection notification.
                SelectedOfferItem = null;
                SelectedOfferItem = GeneratedOfferItem;
            }


        }

        /// <summary>
        /// Candidates shown for the current row. The setter raises only for a new list reference,
        /// so callers that change the list in place assign a new list.
        /// </summary>
        public virtual List<OfferItem> CurrentPropositions
        {
            get
            {
                return currentPropositions;
            }
            set
            {
                if (value == currentPropositions)
                    return;
                currentPropositions = value;
                RaisePropertyChanged(CurrentPropositionsProperty);
            }
        }

        public virtual DataTable AnalysedRowData
        {
            get
            {
                return analysedRowData;
            }

            set
            {
                if (value == analysedRowData)
                    return;
                analysedRowData = value;
                RaisePropertyChanged(AnalyzedRowDataProperty);
            }
        }

        /// <summary>
        /// The position being edited for the current row. The setter has no equality check and
        /// always raises, and the object is replaced after each added row.
        /// </summary>
        public DocumentPosition CreatedDocumentPosition
        {
            get
            {
                return createdDocumentPosition;
            }
            set
            {

                createdDocumentPosition = value;
                RaisePropertyChanged(CreatedDocumentPositionProperty);
            }
        }

        public virtual OfferItem GeneratedOfferItem
        {
            get
            {
                return generatedOfferItem;
            }
            set
            {
                if (value == generatedOfferItem)
                    return;
                generatedOfferItem = value;
                RaisePropertyChanged(GeneratedOfferItemProperty);
            }
        }

        public virtual DocumentPosition GeneratedDocumentPosition
        {
            get
            {
                return generatedDocumentPosition;
            }
            set
            {
                if (value == generatedDocumentPosition)
                    return;
                generatedDocumentPosition = value;
                RaisePropertyChanged(GeneratedDocumentPositionProperty);
            }
        }

        public LocalizedEnumSource<OfferActiveTypes> OfferActiveItems
        {
            get
            {
                // A new localized source is built on each read, from the "LanguageManager" entry
                // in the application resources.
                return new LocalizedEnumSource<OfferActiveTypes>(Application.Current.Resources["LanguageManager"] as LanguageManager, false);
            }
        }

        /// <summary>
        /// Fills CreatedDocumentPosition from the chosen item: code, net and gross price, name,
        /// size, container, and the product's VAT rate, PKWIU and sale unit. A null choice resets
        /// those fields to zero, empty, zero VAT and piece. The setter has no equality check, so
        /// setting the same item fills the position again.
        /// </summary>
        public OfferItem SelectedOfferItem
        {
            get
            {
                return selectedOfferItem;
            }
            set
            {
                selectedOfferItem = value;

                // This branch requires the item's Product to be non-null, because the last three
                // lines read from it.
                if (value != null)
                {
                    CreatedDocumentPosition.PositionCode = selectedOfferItem.OfferCode;
                    CreatedDocumentPosition.Price = selectedOfferItem.RetailPrice;
                    CreatedDocumentPosition.GrossPrice = selectedOfferItem.RetailGrossPrice;
                    CreatedDocumentPosition.PositionName = selectedOfferItem.ProductName;
                    CreatedDocumentPosition.PositionCode = selectedOfferItem.OfferCode;
                    CreatedDocumentPosition.Size = selectedOfferItem.Size;
                    CreatedDocumentPosition.Container = selectedOfferItem.Container;
                    CreatedDocumentPosition.VatRate = selectedOfferItem.Product.VatRate;
                    CreatedDocumentPosition.Pkwiu = selectedOfferItem.Product.PKWIU;
                    CreatedDocumentPosition.MeasureUnit = selectedOfferItem.Product.SaleMeasureUnit;

                }
                else
                {
                    // The empty branch requires DisplayingWindow to be an
                    // ImportDocumentEditorView, or the cast throws.
                    CreatedDocumentPosition.PositionCode = ((ImportDocumentEditorView)DisplayingWindow).CodeAutoCompleteBox.Text;
                    CreatedDocumentPosition.Price = 0m;
                    CreatedDocumentPosition.GrossPrice = 0m;
                    CreatedDocumentPosition.PositionName = ((ImportDocumentEditorView)DisplayingWindow).NameAutoCompleteBox.Text;
                    CreatedDocumentPosition.PositionCode = "";
                    CreatedDocumentPosition.Size = "";
                    CreatedDocumentPosition.Container = "";
                    CreatedDocumentPosition.VatRate = VatRateTypes.Var0Perc;
                    CreatedDocumentPosition.Pkwiu = "";
                    CreatedDocumentPosition.MeasureUnit = MeasureUnitTypes.Piece;
                }


                // The price notification is raised because the displayed price is read from
                // CreatedDocumentPosition, whose fields changed above.
                RaisePropertyChanged(CurrentDocumentPositionPriceProperty);
                RaisePropertyChanged(SelectedOfferItemProperty);
            }
        }

        /// <summary>
        /// Shows the gross or the net price, depending on ApplicationContext.UseGrossValues. A set
        /// writes that side and passes PriceRecalculate the name of the changed property, as a
        /// property-changed event would.
        /// </summary>
        public decimal CurrentDocumentPositionPrice
        {
            get
            {
                if (ApplicationContext.UseGrossValues)
                    return CreatedDocumentPosition.GrossPrice;
                else
                    return CreatedDocumentPosition.Price;
            }
            set
            {
                if (ApplicationContext.UseGrossValues)
                {
                    CreatedDocumentPosition.GrossPrice = value;
                    DocumentHelpers.PriceRecalculate(CreatedDocumentPosition,
                        new System.ComponentModel.PropertyChangedEventArgs("GrossPrice"));
                    RaisePropertyChanged(CurrentDocumentPositionPriceProperty);
                }
                else
                {
                    CreatedDocumentPosition.Price = value;
                    DocumentHelpers.PriceRecalculate(CreatedDocumentPosition,
                        new System.ComponentModel.PropertyChangedEventArgs("Price"));
                    RaisePropertyChanged(CurrentDocumentPositionPriceProperty);
                }
            }
        }

        /// <summary>
        /// Copied into each added position. When the walk ends, it is replaced by the document
        /// editor's own factor.
        /// </summary>
        public short UsedStockChangeFactor
        {
            get;
            set;
        }

        public IList<OfferItem> OfferItemList
        {
            get
            {
                return offerItemList;
            }
            set
            {
                offerItemList = value;
                RaisePropertyChanged(OfferItemListProperty);

            }
        }

        /// <summary>
        /// Column layout passed to the DocumentHelpers generators for every row.
        /// </summary>
        public List<ColumnDataType> ColumnSchema { get; set; }

        /// <summary>
        /// Index into ImportedData.Rows of the row shown, counting the header row when there is
        /// one.
        /// </summary>
        public int CurrentRowNumber { get; set; }

        /// <summary>
        /// When true, row 0 is treated as a header and never analysed by the setter.
        /// </summary>
        public bool FirstColumnHeader { get; set; }


        /// <summary>
        /// Copies CreatedDocumentPosition into a new position for CurrentEntity, records it for the
        /// current row, prepares the next empty position and advances. Without a selection, the
        /// name and code come from the two autocomplete boxes.
        /// </summary>
        public void AddDocumentPositionAndMoveToNextRow()
        {
            if (SelectedOfferItem == null)
            {
                CreatedDocumentPosition.PositionName = ((ImportDocumentEditorView)DisplayingWindow).NameAutoCompleteBox.Text;
                CreatedDocumentPosition.PositionCode = ((ImportDocumentEditorView)DisplayingWindow).CodeAutoCompleteBox.Text;
            }
            // A product proposed without an offer item (PrepareItemsForAutoFill) has no id and no
            // stock, so no stock is linked for it either.
            else if (SelectedOfferItem.Id != null)
            {
                CreatedDocumentPosition.Stock = stockService.GetStockByOfferId(SelectedOfferItem.Id.Value);
                // Stock with a negative ActiveStatus is not linked to the position.
                if (CreatedDocumentPosition.Stock != null && CreatedDocumentPosition.Stock.ActiveStatus < 0)
                    CreatedDocumentPosition.Stock = null;

            }

            // A separate copy is added, so resetting CreatedDocumentPosition below does not change
            // the added position.
            var _position = new DocumentPosition();

            _position.CopyValuesFrom(CreatedDocumentPosition);
            _position.StockChangeFactor = UsedStockChangeFactor;
            _position.Document = CurrentEntity;
            // Purchase documents of the Document subtype get 23% VAT, which replaces the rate
            // taken from the item.
            if ((DocumentTypes)CurrentEntity.DocumentType == DocumentTypes.BuyDocument && CurrentEntity.DocumentSubtype == (int)PurchaseSybtypes.Document)
                _position.VatRate = VatRateTypes.Vat23Perc;
            // For documents without warehouse influence, the purchase price comes from the
            // generated row. The gross purchase price is that price times the VAT multiplier of
            // the edited rate, so 10 with a multiplier of 1.23 gives 12.30.
            if ((DocumentTypes)CurrentEntity.DocumentType == DocumentTypes.WithoutInfluenceOnWarehouse)
            {
                _position.PurchasePrice = GeneratedDocumentPosition.PurchasePrice;
                _position.PurchaseGrossPrice = GeneratedDocumentPosition.PurchasePrice * CreatedDocumentPosition.VatRate.GetVatRateMultiplier();
            }

            CurrentEntity.Positions.Add(_position);
            // Keyed by row, so BackCommand can reload this position.
            positionsByRow[CurrentRowNumber] = _position;

            // Only the discount carries over to the next position, which is numbered one after the
            // added one. Every other field starts fresh from GetNewDocumentPosition.
            decimal discount = CreatedDocumentPosition.Discount;
            CreatedDocumentPosition = DocumentHelpers.GetNewDocumentPosition(CurrentEntity);
            CreatedDocumentPosition.PositionNumber = _position.PositionNumber + 1;
            CreatedDocumentPosition.Discount = discount;
            CreatedDocumentPosition.PositionName = "";
            ((ImportDocumentEditorView)DisplayingWindow).CodeAutoCompleteBox.Text = "";
            ((ImportDocumentEditorView)DisplayingWindow).NameAutoCompleteBox.Text = "";
            // Looks up the part named "Text" in the code box's template and focuses it for the
            // next code. If the template has no TextBox of that name, focusing is skipped.
            var _textbox = ((ImportDocumentEditorView)DisplayingWindow).CodeAutoCompleteBox.Template.FindName("Text", ((ImportDocumentEditorView)DisplayingWindow).CodeAutoCompleteBox) as System.Windows.Controls.TextBox;
            if (_textbox != null)
                _textbox.Focus();

            // Advancing analyses the next row and fills the fresh position from its best match.
            MoveToNextRow();
        }

        /// <summary>
        /// Advances at least one row and keeps advancing past rows whose generated position name is
        /// blank. For example, with rows "Rose", blank and "Tulip", advancing from "Rose" lands on
        /// "Tulip". Past the last row, the document is handed to an editor instead.
        /// </summary>
        public void MoveToNextRow()
        {
            do
            {

                CurrentRowNumber++;
                // The single analysed row is cleared before each step. Past the end of the table
                // it stays empty.
                AnalysedRowData.Rows.Clear();
                if (ImportedData.Rows.Count <= CurrentRowNumber)
                {

                    // The editor view is chosen by the counter number derived from the document's
                    // type and subtype.
                    var documentEditorView =
                        documentEditorFactory.GetViewForDocument(
                            DocumentHelpers.GetCounterNumber((DocumentTypes)CurrentEntity.DocumentType,
                                                            CurrentEntity.DocumentSubtype));
                    foreach (var _documentPosition in CurrentEntity.Positions)
                    {
                        // Every position takes the editor's stock change factor, which replaces
                        // the one set when it was added.
                        _documentPosition.StockChangeFactor = ((DocumentEditorViewModel)documentEditorView.DataContext).UsedStockChangeFactor;
                    }
                    ((DocumentEditorViewModel)documentEditorView.DataContext).SetEntityForEdit(CurrentEntity);
                    ((DocumentEditorViewModel)documentEditorView.DataContext).InCreateMode = true;
                    // The editor is shown before this window closes, and it receives CurrentEntity
                    // in create mode.
                    documentEditorView.Show();
                    CloseAction();
                    return;
                }
                AnalysedRowData.Rows.Add(ImportedData.Rows[CurrentRowNumber].ItemArray);

                GeneratedDocumentPosition = DocumentHelpers.GenerateDocumentPositionFromRow(AnalysedRowData, ColumnSchema);
            } while (string.IsNullOrWhiteSpace(GeneratedDocumentPosition.PositionName));
            // The offer item is generated only for the row where the loop stops.
            GeneratedOfferItem = DocumentHelpers.GenerateOfferItem(AnalysedRowData, ColumnSchema, productList);

            AnalyseGeneratedDocumentPosition();
        }

        /// <summary>
        /// Scores every offer item by name similarity to the generated position and stores the
        /// score in each item's Similarity. That score is shared state: it stays on the items until
        /// the next analysis overwrites it. The quantity comes from the row, and zero or a negative
        /// value becomes 1.
        /// </summary>
        public void AnalyseGeneratedDocumentPosition()
        {
            foreach (var _offerItem in OfferItemList)
            {
                _offerItem.Similarity = StringDistance.similarity(_offerItem.ProductName, GeneratedDocumentPosition.PositionName);
            }

            var _orderedList = OfferItemList.OrderByDescending(of => of.Similarity).ToList();
            var _currentProposition = new List<OfferItem>();
            CreatedDocumentPosition.Quantity = GeneratedDocumentPosition.Quantity > 0 ? GeneratedDocumentPosition.Quantity : 1;

            // An empty offer list leaves no selection, and the empty propositions list is shown.
            if (_orderedList.Count == 0)
            {
                SelectedOfferItem = null;
                CurrentPropositions = _currentProposition;
                return;
            }

            // A single offer item or a clear winner is selected, with up to 11 top matches as
            // propositions.
            if (_orderedList.Count == 1 || _orderedList[0].Similarity > _orderedList[1].Similarity)
            {
                SelectedOfferItem = _orderedList[0];
                for (int i = 0; i <= 10 && i < _orderedList.Count; i++)
                {
                    _currentProposition.Add(_orderedList[i]);
                }
                CurrentPropositions = _currentProposition;
            }
            else
            {
                // On a tie, every item sharing the top score is kept, capped at the first 20. The
                // tie is broken by only the first criterion that applies: price difference, then
                // container, then size.
                var currentSimilarity = _orderedList[0].Similarity;
                var listToAnalyse = _orderedList.Where(oi => oi.Similarity == currentSimilarity).ToList();
                if (listToAnalyse.Count > 20)
                    listToAnalyse.RemoveRange(20, listToAnalyse.Count - 20);
                if (GeneratedDocumentPosition.Price > 0)
                {
                    foreach (var _offerItem in listToAnalyse)
                    {
                        // Subtracts the absolute price gap. With two items at 0.9, a row price of
                        // 12 and retail prices of 10 and 12.5, the scores become -1.1 and 0.4, so
                        // the second wins.
                        _offerItem.Similarity -= Math.Abs((double)(GeneratedDocumentPosition.Price - _offerItem.RetailPrice));
                    }
                }
                else if (!string.IsNullOrWhiteSpace(GeneratedDocumentPosition.Container))
                {
                    foreach (var _offerItem in listToAnalyse)
                    {
                        _offerItem.Similarity += StringDistance.similarity(GeneratedDocumentPosition.Container, _offerItem.Container);
                    }
                }
                else if (!string.IsNullOrWhiteSpace(GeneratedDocumentPosition.Size))
                {
                    foreach (var _offerItem in listToAnalyse)
                    {
                        _offerItem.Similarity += StringDistance.similarity(GeneratedDocumentPosition.Size, _offerItem.Size);
                    }
                }


                // OrderByDescending is stable. When no criterion applies, the first tied item is
                // selected, and only the tied items become propositions.
                listToAnalyse = listToAnalyse.OrderByDescending(oi => oi.Similarity).ToList();
                SelectedOfferItem = listToAnalyse[0];
                foreach (var _offerItem in listToAnalyse)
                {
                    _currentProposition.Add(_offerItem);
                }
                CurrentPropositions = _currentProposition;
            }

        }

        /// <summary>
        /// Steps back exactly one row, without the blank-name skipping that MoveToNextRow does, and
        /// stops at row 0. The row is analysed again before any saved position is loaded, so a
        /// saved position wins over the fresh match.
        /// </summary>
        private void MoveBackToPreviousRow()
        {
            if (CurrentRowNumber == 0)
                return;
            CurrentRowNumber--;
            AnalysedRowData.Rows.Clear();
            AnalysedRowData.Rows.Add(ImportedData.Rows[CurrentRowNumber].ItemArray);
            GeneratedDocumentPosition = DocumentHelpers.GenerateDocumentPositionFromRow(AnalysedRowData, ColumnSchema);
            GeneratedOfferItem = DocumentHelpers.GenerateOfferItem(AnalysedRowData, ColumnSchema, productList);
            AnalyseGeneratedDocumentPosition();
            // The position confirmed for this row, if any, is loaded back.
            DocumentPosition _rowPosition;
            if (positionsByRow.TryGetValue(CurrentRowNumber, out _rowPosition))
                CopyValuesFromPosition(_rowPosition);
        }

        /// <summary>
        /// Rebuilds a temporary offer item, with no Id, from a saved position and selects it, so
        /// the setter refills CreatedDocumentPosition. The quantity is restored afterwards because
        /// the setter leaves it alone. Because the item has no Id, a later Next links no stock for
        /// it.
        /// </summary>
        private void CopyValuesFromPosition(DocumentPosition documentPosition)
        {
            var offerItem = new OfferItem();
            var product = new Product { Code = documentPosition.PositionCode, ProductName = documentPosition.PositionName, VatRate = (VatRateTypes)documentPosition.VatRate, SaleMeasureUnit = documentPosition.MeasureUnit, PKWIU = documentPosition.Pkwiu, ActiveStatus = 1 };
            offerItem.Product = product;
            offerItem.Size = documentPosition.Size;
            offerItem.Container = documentPosition.Container;
            offerItem.RetailPrice = documentPosition.Price;
            offerItem.RetailGrossPrice = documentPosition.GrossPrice;
            offerItem.ActiveStatus = 1;
            SelectedOfferItem = offerItem;
            CreatedDocumentPosition.Quantity = documentPosition.Quantity;
        }

        /// <summary>
        /// Builds OfferItemList from the "CodeUsedInFilling" setting, which falls back to
        /// AllOfferCode when it cannot be parsed. NoCodeOnList yields an empty list. Every value
        /// except ProductCode adds offer items by activity status. Every value except OfferCode
        /// adds one no-Id item per product, with Deleted status, zero prices and the product code
        /// as offer code.
        /// </summary>
        private void PrepareItemsForAutoFill(OfferItemList offerList, ProductList productList)
        {
            CodeUsedInFilling _codeUsed;
            if(!Enum.TryParse<CodeUsedInFilling>(Configuration.Root["DocumentsSettings"]["CodeUsedInFilling"].SimpleValue, out _codeUsed))
                _codeUsed = CodeUsedInFilling.AllOfferCode;

            var offerItems = new List<OfferItem>();
            if (_codeUsed != CodeUsedInFilling.NoCodeOnList)
            {
                if (_codeUsed != CodeUsedInFilling.ProductCode)
                {
                    var _offerType = (OfferTypeUsedInFilling)Configuration.Root["OfferItems"]["OfferTypeInDocument"].GetValue();

                    switch (_offerType)
                    {
                        // Each of the three switches adds one status group, so a combined value
                        // adds several groups. OfferItemsWithStatusOffAndOn, for example, adds the
                        // Active items and then the Inactive ones.
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOn:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOn:
                        case OfferTypeUsedInFilling.OfferItemsAll:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOnAndOnto:

                            offerItems.AddRange(offerList.Items.ToList().Where(of => of.ActivityStatus == OfferActiveTypes.Active));
                            break;
                    }


                    switch (_offerType)
                    {
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOff:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOn:
                        case OfferTypeUsedInFilling.OfferItemsAll:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOnto:

                            offerItems.AddRange(offerList.Items.ToList().Where(of => of.ActivityStatus == OfferActiveTypes.Inactive));
                            break;
                    }

                    switch (_offerType)
                    {
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOnto:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOnAndOnto:
                        case OfferTypeUsedInFilling.OfferItemsAll:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOnto:

                            offerItems.AddRange(offerList.Items.ToList().Where(of => of.ActivityStatus == OfferActiveTypes.Deleted));
                            break;
                    }
                }

                if (_codeUsed != CodeUsedInFilling.OfferCode)
                {
                    foreach (var product in productList.Items)
                    {
                        offerItems.Add(
                            new OfferItem
                            {
                                ActivityStatus = OfferActiveTypes.Deleted,
                                RetailPrice = 0m,
                                BulkPrice = 0m,
                                Product = product,
                                OfferCode = product.Code,
                                ActiveStatus = 1
                            });
                    }
                }
            }
            // Null codes become empty strings, so every item in the list has a non-null OfferCode.
            foreach (var offerItem in offerItems.Where(of => of.OfferCode == null))
            {
                offerItem.OfferCode = "";    
            }
            

            // The list is sorted by offer code and assigned through the setter, which raises the
            // list notification.
            OfferItemList = offerItems.OrderBy(it => it.OfferCode).ToList();

        }
    }
}
