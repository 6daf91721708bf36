/*
 * Drives the WPF editor for a business document. CurrentEntity is the document being edited, and
 * CreatedDocumentPosition is an entry row that the user fills from offer-item suggestions before
 * adding it as a position. Bound flags decide visibility, read-only state and which price is typed
 * net or gross. Each position's PropertyChanged is wired to PriceRecalculate and RefreshSummary,
 * which keep prices, totals, payments and the VAT summary current. AfterSetEntityAction decides
 * from the stored state whether a loaded document may still be edited. Saving runs
 * AssignOfferIdToPositions, then VerifyDocument, then PerformDocumentSave; the stock, send and
 * export commands act on the entity and usually close the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Aga.Controls.Tree;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Config;
using CalteNix.Addax.Contractors.Entities;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Printing.Views.ViewModels;
using CalteNix.Addax.Products.Entities;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    /// <summary>
    /// CurrentEntity, InEditMode, InCreateMode, DisplayingWindow, CloseAction, AfterSaveEntity and
    /// CurrentEntityProperty are not declared here and come from the generic base; the methods
    /// below read and set them throughout.
    /// </summary>
    public class DocumentEditorViewModel : EntityViewModel<Document>
    {

        /// <summary>
        /// These strings are passed to RaisePropertyChanged and must match the property names
        /// exactly, or bound controls will not refresh when the value changes.
        /// </summary>
        public const string SelectedContractorProperty = "SelectedContractor";
        public const string ContractorVisibleProperty = "ContractorVisible";
        public const string ClientsListProperty = "ClientsList";
        public const string OfferItemListProperty = "OfferItemList";
        public const string SelectedDocumentPositionProperty = "SelectedDocumentPosition";
        public const string PostponeDaysProperty = "PostponeDays";
        public const string CreatedDocumentPositionProperty = "CreatedDocumentPosition";
        public const string SelectedOfferItemProperty = "SelectedOfferItem";
        public const string TotalValueNoDiscountProperty = "TotalValueNoDiscount";
        public const string UsedDocumentServiceProperty = "UsedDocumentService";
        public const string VatSummaryProperty = "VatSummary";
        public const string VatSummaryVisibleProperty = "VatSummaryVisible";
        public const string SaleTimeReadOnlyProperty = "SaleTimeReadOnly";
        public const string DocumentTypeEditableProperty = "DocumentTypeEditable";
        public const string AvailableDocumentTypesProperty = "AvailableDocumentTypes";
        public const string SelectedDocumentTypeProperty = "SelectedDocumentType";
        public const string PaymentVisibleProperty = "PaymentVisible";
        public const string StockActionPossibleProperty = "StockActionPossible";
        public const string SendActionPossibleProperty = "SendActionPossible";
        public const string RevertSendActionPossibleProperty = "RevertSendActionPossible";
        public const string PerformStockActionProperty = "PerformStockAction";
        public const string DocumentSentProperty = "DocumentSent";
        public const string CurrentDocumentPositionPriceProperty = "CurrentDocumentPositionPrice";
        public const string NetPriceInputProperty = "NetPriceInput";
        public const string GrossPriceInputProperty = "GrossPriceInput";
        public const string NetPurchasePriceInputProperty = "NetPurchasePriceInput";
        public const string GrossPurchasePriceInputProperty = "GrossPurchasePriceInput";
        public const string PerformStockManipulationVisibleProperty = "PerformStockManipulationVisible";
        public const string RevertStockManipulationVisibleProperty = "RevertStockManipulationVisible";
        public const string PriceEditionPossibleProperty = "PriceEditionPossible";
        public const string PurchasePriceVisibleProperty = "PurchasePriceVisible";
        public const string CurrentDocumentPositionPurchasePriceProperty = "CurrentDocumentPositionPurchasePrice";
        public const string TotalPurchaseValueProperty = "TotalPurchaseValue";
        public const string ContractorRequiredProperty = "ContractorRequired";
        public const string EditDocumentNumberEnabledProperty = "EditDocumentNumberEnabled";
        public const string TableReadOnlyProperty = "TableReadOnly";
        /// <summary>
        /// Caps how many suggestions ProductAdvancedFilterPredicate accepts for one search text.
        /// AddDocumentPosition also compares the document type with this same value.
        /// </summary>
        private const int MaxCounter = 20;

        private IList<OfferItem> offerItemList;
        private IPaymentService paymentService;
        private IList<Contractor> clientsList;
        /// <summary>
        /// Counts the suggestions already accepted for lastSearch; the predicate resets it to 0
        /// whenever the search text changes.
        /// </summary>
        private int visibileEntries;
        private string lastSearch;
        private DocumentPosition selectedDocumentPosition;
        private DocumentPosition createdDocumentPosition;
        private OfferItem selectedOfferItem;
        private decimal totalValueNoDiscount;
        private Func<ChangeCalculateView> createChangeCalculate;
        private Func<PrintOptionsView> createPrintOptionsView;
        private Func<ChooserView> createChooserView;
        private IBaseDocumentService usedDocumentService;
        private List<VatSummaryPosition> vatSummary;
        private bool vatSummaryVisible;
        private PrintGeneratorFactory printGeneratorFactory;
        private bool saleTimeReadOnly;
        private bool editableDocumentType;
        private Dictionary<string, DocumentTypeItem> availableDocumentTypes;
        private DocumentTypeItem selectedDocumentType;
        private bool paymentVisible;
        private bool stockActionPossible;
        private bool sendActionPossible;
        private bool revertSendActionPossible;
        private bool performStockAction;
        private bool documentSent;
        private string saleTimeLabel;
        private AdditionalDocumentAction additionalDocumentAction;
        /// <summary>
        /// View adjustments keyed by counter number (each handler's HandledCounterNumber);
        /// ModifyCurrentView and CreateCorrection look them up with the number from
        /// DocumentHelpers.GetCounterNumber.
        /// </summary>
        private Dictionary<int, IDocumentEditorProperties> documentsEditorProperties;
        private bool contractorVisible;
        private bool priceEditionPossible;
        private bool purchasePriceVisible;
        private bool contractorRequired;
        private bool editDocumentNumberEnabled;
        private bool containerSizeEditorVisible;
        private bool sizeColumnVisible;
        private bool containerColumnVisible;
        private IStockService stockService;
        private Func<DocumentTypeChooserView> createDocumentTypeChooser;
        private DocumentEditorFactory documentEditorFactory;
        private Func<PositionCompare> createPositionCompareView;
        private Func<ILabelProjectChooser> createLabelProjectChooser;
        private Func<ExportHelper> createExportHelper;
        /// <summary>
        /// The full offer list passed to the constructor. It is kept so that the suggestion list
        /// can be rebuilt whenever the service changes, and so that AssignOfferIdsForDocument can
        /// look up offers by Id even when they are not among the current suggestions.
        /// </summary>
        private OfferItemList baseOfferItemList;
        private ProductList productList;

        public DocumentEditorViewModel(ClientList clientList, OfferItemList offerItemList, ProductList productList,
                                       Func<ChangeCalculateView> createChangeCalculate, IPaymentService paymentService,
                                       IStockService stockService,
                                       Func<PrintOptionsView> createPrintOptionsView, Func<ChooserView> createChooserView,
                                       PrintGeneratorFactory printGeneratorFactory,
                                       AdditionalDocumentAction additionalDocumentAction,
                                       IEnumerable<IDocumentEditorProperties> documentsEditorProperties,
                                       Func<DocumentTypeChooserView> createDocumentTypeChooser,
                                       DocumentEditorFactory documentEditorFactory,
                                       Func<PositionCompare> createPositionCompareView,
                                       Func<ExportHelper> createExportHelper,
                                       Func<ILabelProjectChooser> createLabelProjectChooser)
        {
            this.paymentService = paymentService;
            this.createPrintOptionsView = createPrintOptionsView;
            this.createChangeCalculate = createChangeCalculate;
            this.createChooserView = createChooserView;
            this.createExportHelper = createExportHelper;
            this.printGeneratorFactory = printGeneratorFactory;
            this.additionalDocumentAction = additionalDocumentAction;
            // ToDictionary throws on duplicate keys, so at most one IDocumentEditorProperties may
            // handle any given counter number.
            this.documentsEditorProperties = documentsEditorProperties.ToDictionary(prop => prop.HandledCounterNumber);
            this.stockService = stockService;
            this.createDocumentTypeChooser = createDocumentTypeChooser;
            this.documentEditorFactory = documentEditorFactory;
            this.createPositionCompareView = createPositionCompareView;
            this.createLabelProjectChooser = createLabelProjectChooser;


            // The suggestion list and the entry row are prepared before the rest of the state. The
            // entry row starts as position 1; AfterSetEntityAction and CreateDocumentFromDocuments
            // later move its number past existing positions.
            ClientsList = clientList.Items;
            PrepareItemsForAutoFill(offerItemList, productList);
            CreatedDocumentPosition = DocumentHelpers.GetNewDocumentPosition(CurrentEntity);
            CreatedDocumentPosition.PositionNumber = 1;

            VatSummary = new List<VatSummaryPosition>();
            PaymentVisible = true;
            baseOfferItemList = offerItemList;
            this.productList = productList;
            ContractorVisible = true;
            PriceEditionPossible = true;
            EditDocumentNumberEnabled = false;
            SaleTimeLabel = DocumentStrings.ResourceManager.GetString("SaleTime",
                                                                      ApplicationContext.CurrentCulture);
            // A factor of -1 is the starting value. With a factor of zero or below,
            // SelectedOfferItem copies serial number and source country from the offer. Only a
            // positive factor makes AddDocumentPosition take the source country from the
            // contractor.
            UsedStockChangeFactor = -1;
            // Stock actions are turned on only when a Stock node exists and its UseStock value is
            // true. The ContainsKey test runs first, so the indexer is never asked for a missing
            // section.
            if (Configuration.Root.ChildrenDictionary.ContainsKey("Stock") &&
                (bool)Configuration.Root["Stock"]["UseStock"].GetValue())
            {
                StockActionPossible = true;
                PerformStockAction = true;
            }
            else
            {
                PerformStockAction = false;
                StockActionPossible = false;
            }
            // These getters compute their values, so nothing else notifies the view. They are
            // raised once here, after StockActionPossible and PerformStockAction have been
            // decided.
            RaisePropertyChanged(PerformStockManipulationVisibleProperty);
            RaisePropertyChanged(RevertStockManipulationVisibleProperty);
            RaisePropertyChanged("PurchaseNetPriceHeader");
            RaisePropertyChanged("PurchaseGrossPriceHeader");
        }

        public virtual IBaseDocumentService UsedDocumentService
        {
            get { return usedDocumentService; }
            set
            {
                if ((value != null))
                {
                    // A fresh entity is created only when there is none or it has no positions.
                    // Setting a service on a document that already has lines keeps those lines.
                    if ((CurrentEntity == null) || !(CurrentEntity.Positions.Count > 0)) CurrentEntity = value.CreateNew();
                    if(CurrentEntity.DocumentType == (int)DocumentTypes.Purchase)
                    {
                        SendActionPossible = true;
                    }
                    if(CurrentEntity.DocumentType == 14)
                    {
                        var zeroPricedItems = new List<OfferItem>();
                        zeroPricedItems.AddRange(OfferItemList.Where(it => it.RetailPrice == decimal.Zero));
                        OfferItemList = zeroPricedItems;
                        ((DocumentEditorView)DisplayingWindow).ReceiptInvoiceTextBlock.Text = "Uszykowane";
                        
                    }
                }
                // Runs on every assignment, including a null or unchanged service, so the
                // suggestion list follows the current entity's document type. The positive-stock
                // filter depends on that type.
                PrepareItemsForAutoFill(baseOfferItemList, productList);
                if (value == usedDocumentService) return;
                usedDocumentService = value;
                RaisePropertyChanged(UsedDocumentServiceProperty);
            }
        }

        /// <summary>
        /// Each command getter builds a new ActionCommand every time it is read; the commands keep
        /// no state between reads.
        /// </summary>
        public ICommand SelectClientCommand
        {
            get { return new ActionCommand(ShowChooseClientWindow); }
        }

        public ICommand RemoveItemCommand
        {
            get { return new ActionCommand(RemoveSelectedDocumentItem); }
        }

        public ICommand SelectAllCommand { get { return new ActionCommand(SelectAllDocumentItems); } }
        public ICommand OrderPositionsCommand { get { return new ActionCommand(OrderPositionsAlphabetically); } }

        public ICommand PerformStockManipulationCommand
        {
            get { return new ActionCommand(PerformStockManipulationCommandAction); }
        }
        public ICommand SendCommand
        {
            get { return new ActionCommand(SendCommandAction); }
        }
        public ICommand RevertSendCommand
        {
            get { return new ActionCommand(RevertSendCommandAction); }
        }
        public ICommand RevertStockManipulationCommand
        {
            get { return new ActionCommand(RevertStockManipulationCommandAction); }
        }
        public ICommand DocumentFromSelectedCommand
        {
            get { return new ActionCommand(DocumentFromSelectedCommandAction); }
        }
        public ICommand LabelsFromSelectedCommand
        {
            get { return new ActionCommand(LabelsFromSelectedCommandAction); }
        }
        public ICommand PositionInDocumentsCommand
        {
            get { return new ActionCommand(PositionInDocumentsCommandAction); }
        }
        public ICommand SaveSpecificationCommand
        {
            get
            {
                return new ActionCommand(() =>
                {
                    // The window closes only after a successful save, followed by AfterSaveEntity.
                    // A refused or cancelled save leaves the editor open with the user's data.
                    if (SaveSpecificationCommandAction())
                    {
                        AfterSaveEntity();
                        CloseAction();
                    }
                });
            }
        }
        public ICommand SavePrintSpecificationCommand
        {
            get
            {
                return new ActionCommand(() =>
                {
                    // Printing comes after saving because PrintCommandAction refuses an entity
                    // without an Id. The window closes only when printing was actually started.
                    if (SaveSpecificationCommandAction())
                    {
                        AfterSaveEntity();
                        if (PrintCommandAction())
                        {
                            CloseAction();
                        }
                    }
                });
            }
        }
        public ICommand SaveAsXmlCommand { get { return new ActionCommand(SaveAsXmlCommandAction); } }

        public ICommand CashOnDemandCommand { get { return new ActionCommand(CashOnDemandCommandAction); } }


        public Contractor SelectedContractor
        {
            // Reads and writes through to the entity's ReceiverContractor, so CurrentEntity must
            // be set before binding.
            get { return CurrentEntity.ReceiverContractor; }
            set
            {
                if (value == CurrentEntity.ReceiverContractor) return;
                CurrentEntity.ReceiverContractor = value;
                if (CurrentEntity.ReceiverContractor != null)
                {
                    // The contractor code is copied into the document. A positive contractor
                    // discount becomes the entry row's default: with a discount of 5, every next
                    // line starts at 5. A zero discount leaves the current entry discount as it
                    // was, and clearing the contractor keeps the previously copied code.
                    CurrentEntity.ContractorRegistryNumber = value.ContractorCode;
                    if (CurrentEntity.ReceiverContractor.Discount > 0)
                        CreatedDocumentPosition.Discount = (decimal)CurrentEntity.ReceiverContractor.Discount;
                }
                RaisePropertyChanged(SelectedContractorProperty);
            }
        }

        public OfferItem SelectedOfferItem
        {
            get{return selectedOfferItem;}
            set
            {
                // Fills the entry row from the chosen offer: code, net and gross retail price,
                // name, size, container, and the product's VAT rate, PKWIU, sale unit and fiscal
                // name. The offer Id and product are copied too; AddDocumentPosition and
                // AssignOfferIdsForDocument use them to link the line to stock.
                selectedOfferItem = value;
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
                    // Serial number and source country come from the offer only when the factor is
                    // zero or below. With a positive factor, AddDocumentPosition sets the country
                    // from the contractor instead.
                    if (UsedStockChangeFactor <= 0)
                    {
                        CreatedDocumentPosition.SerialNumber = selectedOfferItem.SerialNumber;
                        CreatedDocumentPosition.SourceCountry = selectedOfferItem.SourceCountry;
                    }
                    CreatedDocumentPosition.Pkwiu = selectedOfferItem.Product.PKWIU;
                    CreatedDocumentPosition.MeasureUnit = selectedOfferItem.Product.SaleMeasureUnit;
                    CreatedDocumentPosition.FiscalName = selectedOfferItem.Product.FiscalName;
                    CreatedDocumentPosition.OfferItemId = SelectedOfferItem.Id;
                    CreatedDocumentPosition.Product = SelectedOfferItem.Product;
                }
                else
                {
                    // When no offer is chosen, the row keeps the text typed in the view's name
                    // box. It gets zero prices and the default VAT rate from the OfferItems
                    // configuration. Code, size, container, tax codes, offer link and product are
                    // cleared, so the line is not tied to any stock.
                    CreatedDocumentPosition.PositionCode =
                        ((DocumentEditorView)DisplayingWindow).CodeAutoCompleteBox.Text;
                    CreatedDocumentPosition.Price = decimal.Zero;
                    CreatedDocumentPosition.GrossPrice = decimal.Zero;
                    CreatedDocumentPosition.PositionName =
                        ((DocumentEditorView)DisplayingWindow).NameAutoCompleteBox.Text;
                    CreatedDocumentPosition.PositionCode = "";
                    CreatedDocumentPosition.Size = "";
                    CreatedDocumentPosition.Container = "";
                    CreatedDocumentPosition.OfferItemId = null;
                    CreatedDocumentPosition.VatRate = (VatRateTypes)
                                                      Configuration.Root["OfferItems"]["DefaultProductVatRate"].GetValue();
                    CreatedDocumentPosition.Pkwiu = "";
                    CreatedDocumentPosition.MeasureUnit = 0;
                    CreatedDocumentPosition.FiscalName = "";
                    CreatedDocumentPosition.Product = null;
                }
                // The entry row was changed in place, so the price display bound to it is raised
                // explicitly, together with the selection.
                RaisePropertyChanged(CurrentDocumentPositionPriceProperty);
                RaisePropertyChanged(SelectedOfferItemProperty);
            }
        }

        /// <summary>
        /// Counter numbers with no registered handler are silently ignored. The initial flag
        /// chooses ChangeInitialProperties instead of ChangeProperties on the displayed editor
        /// view.
        /// </summary>
        public void ModifyCurrentView(int counterNumber, bool initial = false)
        {
            if (documentsEditorProperties.ContainsKey(counterNumber))
                if (initial)
                    documentsEditorProperties[counterNumber].ChangeInitialProperties((DocumentEditorView)DisplayingWindow);
                else
                    documentsEditorProperties[counterNumber].ChangeProperties((DocumentEditorView)DisplayingWindow);
        }

        public IList<Contractor> ClientsList
        {
            get { return clientsList; }
            set
            {
                clientsList = value;
                RaisePropertyChanged(ClientsListProperty);
            }
        }
        public IList<OfferItem> OfferItemList
        {
            get { return offerItemList; }
            set
            {
                offerItemList = value;
                RaisePropertyChanged(OfferItemListProperty);
            }
        }
        public DocumentPosition CreatedDocumentPosition
        {
            get { return createdDocumentPosition; }
            set
            {
                createdDocumentPosition = value;
                RaisePropertyChanged(CreatedDocumentPositionProperty);
            }
        }

        /// <summary>
        /// The sign of stock movement given to every new or copied position. SelectedOfferItem,
        /// AddDocumentPosition and CreateDocumentFromDocuments read it.
        /// </summary>
        public short UsedStockChangeFactor { get; set; }

        /// <summary>
        /// Each read creates a new localized enum source from the LanguageManager application
        /// resource.
        /// </summary>
        public LocalizedEnumSource<MeasureUnitTypes> MeasureUnits
        {
            get { return new LocalizedEnumSource<MeasureUnitTypes>(Application.Current.Resources["LanguageManager"] as LanguageManager, true); }
        }
        public LocalizedEnumSource<VatRateTypes> VatRates
        {
            get { return new LocalizedEnumSource<VatRateTypes>(Application.Current.Resources["LanguageManager"] as LanguageManager, false); }
        }

        /// <summary>
        /// Runs after an entity is assigned. It sorts the positions, wires their handlers, restores
        /// the contractor and entry-row defaults, and decides from the stored state whether a saved
        /// document may still be edited.
        /// </summary>
        public override void AfterSetEntityAction()
        {
            // Replaces the collection with one ordered by PositionNumber, so the grid shows
            // positions in numbered order whatever order they were loaded in.
            CurrentEntity.Positions = new ObservableCollection<DocumentPosition>(CurrentEntity.Positions.OrderBy(pos => pos.PositionNumber));
            if (CurrentEntity.ReceiverContractor != null)
            {
                if (CurrentEntity.ReceiverContractor.Discount > 0)
                    CreatedDocumentPosition.Discount = (decimal)CurrentEntity.ReceiverContractor.Discount;
                SelectedContractor = CurrentEntity.ReceiverContractor;
                RaisePropertyChanged(SelectedContractorProperty);
            }

            if (CurrentEntity.Positions.Count > 0)
            {
                // The next entry number is one past the highest number, not the count: positions
                // 1, 2 and 5 give 6.
                CreatedDocumentPosition.PositionNumber = CurrentEntity.Positions.Max(pos => pos.PositionNumber) + 1;
            }            
            // Without these subscriptions, edits to loaded positions would update neither derived
            // prices nor document totals.
            foreach (var pos in CurrentEntity.Positions)
            {
                pos.PropertyChanged += RefreshSummary;
                pos.PropertyChanged += PriceRecalculate;
            }
            // A document with an Id is already stored and leaves create mode. It is locked
            // (InEditMode false) when its stock was changed, when it has a correction, when it was
            // delivered, or when it holds any payment above zero other than LeftToPay.
            if (CurrentEntity.Id.HasValue)
            {
                InCreateMode = false;
                if (CurrentEntity.StockModificationTime.HasValue)
                {
                    InEditMode = false;
                    // PerformStockAction mirrors whether a stock modification time is stored, so a
                    // later SaveCommandAction keeps or clears that timestamp to match.
                    PerformStockAction = true;
                }
                else
                {
                    PerformStockAction = false;
                }

                if(CurrentEntity.HasCorrection)
                {
                    InEditMode = false;
                }

                if (CurrentEntity.DocumentType == (int)DocumentTypes.Purchase)
                {
                    SendActionPossible = true;
                }
                if (CurrentEntity.DeliveryTime.HasValue)
                {
                    InEditMode = false;
                    // A delivered document can only have its sent mark reverted; sending again is
                    // disabled.
                    DocumentSent = true;
                    RevertSendActionPossible = true;
                    SendActionPossible = false;
                }
                else
                {
                    DocumentSent = false;
                }
                // Configured payment types are added only to documents without real payments. Paid
                // documents keep their stored payment list as loaded.
                if (CurrentEntity.PaymentsValues.Any(pay => pay.PaymentValue > decimal.Zero && pay.PaymentType != PaymentTypes.LeftToPay))
                {
                    InEditMode = false;
                }
                else DocumentHelpers.AddPaymentTypesFromConfiguration(CurrentEntity);
            }
            else
            {
                // New documents always get the configured payment types. A new correction with a
                // source document also loads the source's stored payments, when there are any, and
                // stays editable.
                DocumentHelpers.AddPaymentTypesFromConfiguration(CurrentEntity);
                if(CurrentEntity.DocumentType == (int)DocumentTypes.Correction)
                {
                    if(CurrentEntity.SourceDocument != null)
                    {
                        var list = paymentService.GetPaymentsByDocumentId(CurrentEntity.SourceDocument.Id ?? 0);
                        if(list.Count > 0)
                        {
                            DocumentHelpers.AddSavedPayments(CurrentEntity, list);
                            InEditMode = true;
                        }
                    }
                }
            }

            // Totals are recomputed only after every handler is attached. Then the input,
            // visibility and read-only properties that depend on the mode chosen above are
            // refreshed.
            RefreshSummary(null, new PropertyChangedEventArgs("TotalValue"));
            RaisePropertyChanged(NetPriceInputProperty);
            RaisePropertyChanged(GrossPriceInputProperty);
            RaisePropertyChanged(NetPurchasePriceInputProperty);
            RaisePropertyChanged(GrossPurchasePriceInputProperty);
            RaisePropertyChanged(SelectedContractorProperty);
            RaisePropertyChanged(PerformStockManipulationVisibleProperty);
            RaisePropertyChanged(RevertStockManipulationVisibleProperty);
            RaisePropertyChanged(TableReadOnlyProperty);
            RaisePropertyChanged(DocumentTypeEditableProperty);
        }

        /// <summary>
        /// Hands ProductAdvancedFilterPredicate to the autocomplete control as its filter delegate.
        /// </summary>
        public AutoCompleteFilterPredicate<object> ProductAdvancedFilter
        {
            get { return ProductAdvancedFilterPredicate; }
        }
        public DocumentPosition SelectedDocumentPosition
        {
            get { return selectedDocumentPosition; }
            set
            {
                selectedDocumentPosition = value;
                RaisePropertyChanged(SelectedDocumentPositionProperty);
            }
        }
        public void SelectFirstOfferItem(string code)
        {
            // Takes the first offer whose code matches exactly. When none matches, the typed code
            // becomes the position name with a price of 1, so the row still passes
            // AddDocumentPosition's name and price checks.
            SelectedOfferItem = OfferItemList.FirstOrDefault(of => of.OfferCode == code);
            if (SelectedOfferItem == null)
            {
                CreatedDocumentPosition.PositionName = code;
                CreatedDocumentPosition.Price = 1;
            }

        }

        public bool AddDocumentPosition()
        {
            // Rejects an entry with an empty name, or with a negative price or quantity. A price
            // or quantity of exactly zero is accepted.
            if (string.IsNullOrEmpty(CreatedDocumentPosition.PositionName) ||
                (CreatedDocumentPosition.Price < decimal.Zero) || (CreatedDocumentPosition.Quantity < decimal.Zero))
                return false;
            // Adds a copy rather than the entry row itself, so the entry row can be reset for the
            // next line while the added position keeps its values.
            var position = new DocumentPosition();
            position.CopyValuesFrom(CreatedDocumentPosition);
            position.PropertyChanged += RefreshSummary;
            position.PropertyChanged += PriceRecalculate;
            position.StockChangeFactor = UsedStockChangeFactor;

            position.Document = CurrentEntity;
            // A positive factor takes the source country from the contractor, or PL when none is
            // chosen. In both branches, when BlockPositionInputWithoutContractor is set, some
            // document types without a contractor are refused with a warning and nothing is added.
            // With a positive factor this is the type equal to MaxCounter; otherwise it is Invoice
            // and Bill.
            if (UsedStockChangeFactor > 0)
            {
                if (CurrentEntity.DocumentType == MaxCounter && CurrentEntity.ReceiverContractor == null)
                {
                    if((bool)Configuration.Root["DocumentsSettings"]["BlockPositionInputWithoutContractor"].GetValue())
                    {
                        InteractionHelper.ShowWarningMessage("Należy wybrać kontrahenta przed dodawaniem pozycji dokumentu");
                        return false;
                    }
                }
                if (CurrentEntity.ReceiverContractor == null) position.SourceCountry = "PL";
                else position.SourceCountry = CurrentEntity.ReceiverContractor.CountryCode;
            }
            else
            {
                if ((CurrentEntity.DocumentType == (int)DocumentTypes.Invoice || CurrentEntity.DocumentType == (int)DocumentTypes.Bill) && CurrentEntity.ReceiverContractor == null)
                {
                    if((bool)Configuration.Root["DocumentsSettings"]["BlockPositionInputWithoutContractor"].GetValue())
                    {
                        InteractionHelper.ShowWarningMessage("Należy wybrać kontrahenta przed dodawaniem pozycji dokumentu");
                        return false;
                    }
                }
            }
            // An InvoiceVat of subtype RR always gets the 0% rate, replacing the rate copied from
            // the offer.
            if (CurrentEntity.DocumentType == (int)DocumentTypes.InvoiceVat &&
                (CurrentEntity.DocumentSubtype == (int)InvoiceTypes.RR))
                position.VatRate = VatRateTypes.Var0Perc;

            // An offer link survives only when the Plus module is loaded and a stock record exists
            // for that offer. Otherwise OfferItemId is cleared, so the line does not move stock.
            if (ApplicationContext.PlusModuleLoaded && position.OfferItemId != null)
            {
                position.Stock = stockService.GetStockByOfferId(position.OfferItemId.Value);
                if (position.Stock == null) position.OfferItemId = null;
            }
            else position.OfferItemId = null;  
                      
            CurrentEntity.Positions.Add(position);
            // The new entry row keeps the previous discount and is numbered after the added line:
            // adding position 3 prepares position 4. The purchase price and name are cleared.
            decimal oldDiscount = CreatedDocumentPosition.Discount;
            CreatedDocumentPosition = DocumentHelpers.GetNewDocumentPosition(CurrentEntity);
            CreatedDocumentPosition.PositionNumber = position.PositionNumber + 1;
            CreatedDocumentPosition.Discount = oldDiscount;
            CreatedDocumentPosition.PurchasePrice = decimal.Zero;
            CreatedDocumentPosition.PositionName = "";
            SelectedDocumentPosition = null;
            RefreshSummary(null, new PropertyChangedEventArgs("TotalValue"));
            RaisePropertyChanged(CurrentDocumentPositionPurchasePriceProperty);
            return true;
        }

        public virtual List<VatSummaryPosition> VatSummary
        {
            get { return vatSummary; }
            set
            {
                if ((value == vatSummary)) return;
                vatSummary = value;
                RaisePropertyChanged(VatSummaryProperty);
            }
        }
        
        /// <summary>
        /// Requires edit mode. It then applies the selected type, stamps or clears the stock time,
        /// links offers, verifies, and asks for confirmation before saving. Any refusal returns
        /// false and nothing is stored.
        /// </summary>
        public override bool SaveCommandAction()
        {
            if(!InEditMode)
            {
                InteractionHelper.ShowWarningMessage("Dokument nie znajduje się w trybie edycji.");
                return false;
            } 
            CurrentEntity.DocumentType = (int)SelectedDocumentType.DocumentType;
            // A correction invoice stores the type it corrects as its subtype. Correcting a
            // correction passes on that correction's subtype, so a correction of a correction of
            // an Invoice still records Invoice.
            if (SelectedDocumentType.DocumentType == DocumentTypes.CorrectionInvoice)
            {
                if (CurrentEntity.SourceDocument.DocumentType == (int)DocumentTypes.CorrectionInvoice)
                {
                    CurrentEntity.DocumentSubtype = CurrentEntity.SourceDocument.DocumentSubtype;
                }
                else
                {
                    CurrentEntity.DocumentSubtype = CurrentEntity.SourceDocument.DocumentType;
                }

            }
            else
                CurrentEntity.DocumentSubtype = SelectedDocumentType.DocumentSubtype;

            RefreshSummary(null, new PropertyChangedEventArgs("TotalValue"));

            // The stock timestamp is reset to the current time on each save while
            // PerformStockAction is on, and set to null when it is off.
            if (PerformStockAction) 
                CurrentEntity.StockModificationTime = DateTime.Now;
            else
            {
                CurrentEntity.StockModificationTime = null;
            }
            AssignOfferIdToPositions();
            if (!VerifyDocument()) return false;
            if (!InteractionHelper.ShowConfirmationQuestion("", InteractionHelper.ConfirmationType.Save)) return false;
            bool result = PerformDocumentSave();
            return result;
        }
        
        /// <summary>
        /// Builds a correction that holds copies of all the source's positions. Its type is
        /// CorrectionInvoice, the source's type becomes its subtype, and it takes the source's sale
        /// time.
        /// </summary>
        public void CreateCorrection(Document sourceDocument)
        {
            CreateDocumentFromDocuments(new[] { sourceDocument });
            CurrentEntity.SourceDocument = sourceDocument;
            CurrentEntity.SaleTime = sourceDocument.SaleTime;
            CurrentEntity.DocumentType = (int)DocumentTypes.CorrectionInvoice;
            CurrentEntity.DocumentSubtype = sourceDocument.DocumentType;

            // CurrentEntity is kept before the source counter's view properties are applied and
            // restored afterwards, so the correction built above survives whatever that call
            // assigns. Unlike ModifyCurrentView, the indexer here throws when no handler exists
            // for that counter.
            var oldEnt = CurrentEntity;             
            documentsEditorProperties[DocumentHelpers.GetCounterNumber((DocumentTypes)sourceDocument.DocumentType, sourceDocument.DocumentSubtype)].
                ChangeProperties((DocumentEditorView)DisplayingWindow);
            CurrentEntity = oldEnt;
        }

        /// <summary>
        /// Copies positions from the sources into a new, unsaved document: all of them, or only the
        /// checked ones when selectedOnly is set. Numbering runs on across sources, so sources with
        /// 2 and 3 positions give 1 to 5, and the entry row becomes 6.
        /// </summary>
        public void CreateDocumentFromDocuments(IList<Document> sourceDocuments, bool selectedOnly = false)
        {
            var newPositions = new ObservableCollection<DocumentPosition>();
            int posNum = 1;
            foreach (Document sourceDocument in sourceDocuments)
            {
                IList<DocumentPosition> positions = sourceDocument.Positions;
                if (selectedOnly)
                    positions = sourceDocument.Positions.Where(pos => pos.IsChecked).ToList();
                
                foreach (var pos in positions)
                {
                    var addDcPosition = new DocumentPosition();
                    addDcPosition.CopyValuesFrom(pos);
                    // Each copy gets a null Id, so it is stored as a new row. It is attached to
                    // the current entity with the editor's stock factor and both change handlers.
                    addDcPosition.Id = null;
                    newPositions.Add(addDcPosition);
                    addDcPosition.Document = CurrentEntity;
                    addDcPosition.StockChangeFactor = UsedStockChangeFactor;
                    addDcPosition.PropertyChanged += RefreshSummary;
                    addDcPosition.PropertyChanged += PriceRecalculate;
                    addDcPosition.PositionNumber = posNum;
                    posNum++;
                }
            }

            CreatedDocumentPosition.PositionNumber = posNum;
            // The contractor and its discount are taken only from a single source that has one.
            // With several sources, the current contractor stays. sourceDocuments[0] is read here,
            // so the list must not be empty while contractors are shown.
            if (!ContractorVisible) CurrentEntity.ReceiverContractor = null;
            else
            {
                if (sourceDocuments[0].ReceiverContractor != null)
                    if (sourceDocuments.Count == 1)
                    {
                        CurrentEntity.ReceiverContractor = sourceDocuments[0].ReceiverContractor;
                        CreatedDocumentPosition.Discount = (decimal)CurrentEntity.ReceiverContractor.Discount;
                    }                          
            }
            if(sourceDocuments.Count == 1)
            {
                CurrentEntity.SourceDocument = sourceDocuments[0];
            }
            // Resets the document's identity: linked documents, current user, an empty number, and
            // a single LeftToPay payment plus the configured types. Creation, sale and
            // modification time are set to now, and payment is due seven days later.
            CurrentEntity.Documents = new List<Document>();
            CurrentEntity.User = ApplicationContext.CurrentUser;
            CurrentEntity.DocumentNumber = "";
            CurrentEntity.Positions = new ObservableCollection<DocumentPosition>(newPositions.OrderBy(pos => pos.PositionNumber));
            CurrentEntity.PaymentsValues = new List<PossiblePaymentValue>
                                          {
                                              new PossiblePaymentValue
                                              {
                                                  PaymentType = PaymentTypes.LeftToPay,
                                                  DisplayName = EnumHelper.GetEnumDisplayString(PaymentTypes.LeftToPay,
                                                                                                ApplicationContext.
                                                                                                    CurrentCulture),
                                                  OwningDocument = CurrentEntity
                                              }
                                          };
            DocumentHelpers.AddPaymentTypesFromConfiguration(CurrentEntity);
            // A null Id is what AfterSetEntityAction, PrintCommandAction and
            // PositionInDocumentsCommandAction treat as unsaved.
            CurrentEntity.Id = null;
            CurrentEntity.CreationTime = DateTime.Now;
            CurrentEntity.SaleTime = CurrentEntity.CreationTime;
            CurrentEntity.ModificationTime = CurrentEntity.CreationTime;
            CurrentEntity.PaymentTime = CurrentEntity.CreationTime.AddDays(7);
            RefreshSummary(null, new PropertyChangedEventArgs("TotalValue"));
        }
        
        public override bool PrintCommandAction()
        {
            // Unsaved documents get an error and false, so the save-and-print command leaves the
            // window open.
            if ((CurrentEntity.Id == null))
            {
                InteractionHelper.ShowErrorMessage(DocumentStrings.MustBeSaved);
                return false;
            }

            var printOptions = createPrintOptionsView();
            printOptions.Print(CurrentEntity);
            printOptions.ShowDialog();
            return true;
        }

        public void CashOnDemandCommandAction()
        {
            // Sets a 10-day delay, which the PostponeDays setter caps at MaxPaymentDelayInDays,
            // and appends a fixed remark. Every call appends the remark again.
            PostponeDays = 10;
            CurrentEntity.Remarks += "Płatność za pobraniem u kuriera.";
        }
        /// <summary>
        /// The checks run in a fixed order and stop at the first failure: payment time, unpaid
        /// proforma, money-transfer confirmation, required contractor, negative quantities, outer
        /// payments, the additional action's own check, and for corrections a confirmation of
        /// payment changes.
        /// </summary>
        public bool VerifyDocument()
        {
            bool goodDocument;
            IList<Document> payments;
            if (PaymentVisible)
            {
                // A document that is not fully paid needs a payment time, but this is checked only
                // while payments are shown.
                if (CurrentEntity.TotalPaidValue != CurrentEntity.TotalValue && (CurrentEntity.PaymentTime == null))
                {
                    InteractionHelper.ShowWarningMessage(DocumentStrings.NoPaymentTimeWarning);
                    return false;
                }
            }

            // A fully paid document has its payment time cleared. A proforma that is not fully
            // paid is refused.
            if (CurrentEntity.TotalPaidValue == CurrentEntity.TotalValue)
            {
                CurrentEntity.PaymentTime = null;
                RaisePropertyChanged(PostponeDaysProperty);
            }
            else
            {
                if (CurrentEntity.DocumentType == (int)DocumentTypes.ProformaInvoice)
                {
                    InteractionHelper.ShowWarningMessage(DocumentStrings.NoPaymentWarning);
                    return false;
                }
            }
            // Any money-transfer payment above zero needs an extra yes from the user before saving
            // continues.
            if (CurrentEntity.PaymentsValues.Any(pay => pay.PaymentType == 
                                                        PaymentTypes.MoneyTransfer && pay.PaymentValue > decimal.Zero))
            {
                if (!InteractionHelper.ShowWarningQuestion("Wybrano metodę płatności przelewem!!! " +
                                                          "Czy na pewno chcesz zapisać dokument z płatnością oznaczoną " +
                                                          "jako Zapłacono Przelwem?"))
                {
                    return false;
                }
            }

            if (ContractorVisible && ContractorRequired)
                if (CurrentEntity.ReceiverContractor == null)
                {
                    InteractionHelper.ShowWarningMessage(string.Format(DocumentStrings.NoClientWarning));
                    return false;
                }
            
            // These branches are exclusive, so only the first failure is reported. Any document
            // with outer payments is refused here.
            if (CurrentEntity.Positions.Any(po => po.Quantity < 0))
            {
                InteractionHelper.ShowWarningMessage(
                    string.Format("Ilości wprowadzone w dokumencie nie mogą być mniejsze od 0."));
                goodDocument = false;
            }
            else if (paymentService.DocumentHasOuterPayments(CurrentEntity.Id))
            {
                InteractionHelper.ShowWarningMessage( string.Format(DocumentStrings.CannotEditDocumentsWithPayments));
                goodDocument = false;
            }
            else if (!additionalDocumentAction.VerifyAction(CurrentEntity, false)) goodDocument = false;
            else
            {
                // For a correction, each paid type other than LeftToPay is compared with the sum
                // of the source's stored payments of that type. For example, source cash 100
                // against correction cash 80 gives a diff of -20 and a line with 20.00 formatted
                // by N2 in the current culture. A type with no stored payment counts from 0. The
                // user must confirm the whole list when any type differs.
                if(CurrentEntity.DocumentType == (int)DocumentTypes.CorrectionInvoice)
                {
                    bool flagOldPayment = false;
                    StringBuilder changesInSummary = new StringBuilder("Czy potwierdzasz następujące zmiany " +
                                                                        "w płatnościach dokumentu:\n");
                    payments = paymentService.GetPaymentsByDocumentId(CurrentEntity.SourceDocument.Id ?? (ulong)0);

                    foreach (PossiblePaymentValue paymentValue in CurrentEntity.PaymentsValues.Where(pay => pay.PaymentType != PaymentTypes.LeftToPay && pay.PaymentValue > 0))
                    {
                        if (payments.Where(doc => doc.PaymentType == paymentValue.PaymentType).Sum(doc => doc.PaidValue) !=
                            paymentValue.PaymentValue)
                        {
                            decimal diff = paymentValue.PaymentValue -
                                           payments.Where(doc => doc.PaymentType == paymentValue.PaymentType).Sum(
                                               doc => doc.PaidValue);
                            flagOldPayment = true;
                            if(diff > decimal.Zero)
                            changesInSummary.Append(" - " + EnumHelper.GetEnumDisplayString(paymentValue.PaymentType,
                                                                                       ApplicationContext.CurrentCulture) + 
                                                    " zwiększono o:"+diff.ToString("N2"));
                            else changesInSummary.Append(" - " + EnumHelper.GetEnumDisplayString(paymentValue.PaymentType,
                                                                                       ApplicationContext.CurrentCulture) + 
                                                    " zmniejszono o:" + diff.ToString("N2"));
                        }
                    }
                    if (flagOldPayment)
                        if (
                            !InteractionHelper.ShowConfirmationQuestion(changesInSummary.ToString(),
                                                                        InteractionHelper.ConfirmationType.Custom))
                        {
                            return false;
                        }
                }
                goodDocument = true;
            }
            return goodDocument;
        }

        public decimal TotalValueNoDiscount
        {
            get { return totalValueNoDiscount; }
            set
            {
                totalValueNoDiscount = value;
                RaisePropertyChanged(TotalValueNoDiscountProperty);
            }
        }
        /// <summary>
        /// Sums each position's purchase value, giving zero while there is no entity or position
        /// list.
        /// </summary>
        public virtual decimal TotalPurchaseValue
        {
            get
            {
                if (CurrentEntity == null || CurrentEntity.Positions == null) return decimal.Zero;
                return CurrentEntity.Positions.Sum(pos => pos.TotalPurchaseValue);
            }
        }
        public int PostponeDays
        {
            get
            {
                // Counts whole days between the payment date and the creation date, ignoring
                // times; it is 0 when no payment time is set.
                if (CurrentEntity.PaymentTime == null) return 0;
                return ((DateTime)CurrentEntity.PaymentTime).Date.Subtract(CurrentEntity.CreationTime.Date).Days;
            }
            set
            {
                // A positive value sets the due date to the creation date plus that many days,
                // capped at MaxPaymentDelayInDays: with a cap of 30, a value of 45 gives creation
                // plus 30. Zero or a negative value removes the payment time.
                if (value > 0)
                    CurrentEntity.PaymentTime = value <= (int)Configuration.Root["DocumentsSettings"]["MaxPaymentDelayInDays"].GetValue() ? CurrentEntity.CreationTime.AddDays(value).Date : CurrentEntity.CreationTime.AddDays((int)Configuration.Root["DocumentsSettings"]["MaxPaymentDelayInDays"].GetValue()).Date;
                else
                {
                    CurrentEntity.PaymentTime = null;
                }
                RaisePropertyChanged(PostponeDaysProperty);
            }
        } 

        public bool VatSummaryVisible
        {
            get { return vatSummaryVisible; }
            set
            {
                if (value == vatSummaryVisible) return;
                vatSummaryVisible = value;
                RaisePropertyChanged(VatSummaryVisibleProperty);
            }
        }
        public virtual bool SaleTimeReadOnly
        {
            get { return saleTimeReadOnly; }
            set
            {
                if (value == saleTimeReadOnly) return;
                saleTimeReadOnly = value;
                RaisePropertyChanged(SaleTimeReadOnlyProperty);
            }
        }

        /// <summary>
        /// Derived only from InEditMode, so code that changes the mode must raise
        /// TableReadOnlyProperty itself, as AfterSetEntityAction and the StockActionPossible setter
        /// do.
        /// </summary>
        public virtual bool TableReadOnly
        {
            get { return !InEditMode; }
        }

        public virtual bool PaymentVisible
        {
            get { return paymentVisible; }
            set
            {
                if (value == paymentVisible) return;
                paymentVisible = value;
                RaisePropertyChanged(PaymentVisibleProperty);
            }
        }

        /// <summary>
        /// Unlike the other name constants this is an instance field; SaleTimeLabel raises its
        /// notification with this field's value.
        /// </summary>
        public string SaleTimeLabelProperty = "SaleTimeLabel";
        public virtual string SaleTimeLabel
        {
            get { return saleTimeLabel; }
            set
            {
                if (value == saleTimeLabel) return;
                saleTimeLabel = value;
                RaisePropertyChanged(SaleTimeLabelProperty);
            }
        }

        public virtual bool RevertStockManipulationVisible
        {
            get
            {
                // Both stock buttons are hidden when stock is off, or when a correction invoice is
                // among the linked documents, so CurrentEntity.Documents must not be null. For a
                // locked document, Revert shows when a stock modification time is stored and
                // Perform shows when it is not.
                if (!StockActionPossible) return false;
                if (CurrentEntity.Documents.Any(doc => doc.DocumentType == (int)DocumentTypes.CorrectionInvoice)) return false;
                if (!InEditMode && CurrentEntity.StockModificationTime != null) return true;
                return false;
            }
        }

        public virtual bool PerformStockManipulationVisible
        {
            get
            {
                if (!StockActionPossible) return false;
                if (CurrentEntity.Documents.Any(doc => doc.DocumentType == (int)DocumentTypes.CorrectionInvoice)) return false;
                if (!InEditMode && CurrentEntity.StockModificationTime == null) return true;
                return false;
            }
        }

        public virtual bool DocumentTypeEditable
        {
            // True only when the type was made editable and the document is new and in edit mode.
            // The setter compares against the stored flag alone.
            get { return editableDocumentType && InEditMode && InCreateMode; }
            set
            {
                if (value == editableDocumentType) return;
                editableDocumentType = value;
                RaisePropertyChanged(DocumentTypeEditableProperty);
            }
        }

        public virtual bool ContractorVisible
        {
            get { return contractorVisible; }
            set
            {
                if (value == contractorVisible) return;
                contractorVisible = value;
                RaisePropertyChanged(ContractorVisibleProperty);
            }
        }

        public virtual bool ContractorRequired
        {
            get { return contractorRequired; }
            set
            {
                if (value == contractorRequired) return;
                contractorRequired = value;
                RaisePropertyChanged(ContractorRequiredProperty);
            }
        }

        public virtual bool EditDocumentNumberEnabled
        {
            get { return editDocumentNumberEnabled; }
            set
            {
                if (value == editDocumentNumberEnabled) return;
                editDocumentNumberEnabled = value;
                RaisePropertyChanged(EditDocumentNumberEnabledProperty);
            }
        }

        public virtual Dictionary<string, DocumentTypeItem> AvailableDocumentTypes
        {
            get { return availableDocumentTypes; }
            set
            {
                if ((value == availableDocumentTypes)) return;
                availableDocumentTypes = value;
                RaisePropertyChanged(AvailableDocumentTypesProperty);
            }
        }

        public virtual DocumentTypeItem SelectedDocumentType
        {
            get { return selectedDocumentType; }
            set
            {
                // Choosing a type applies that counter's view properties and copies type and
                // subtype to the entity. Manual document numbering is enabled only for RR VAT
                // invoices and purchase documents of the Document subtype.
                if (value == selectedDocumentType) return;
                selectedDocumentType = value;
                ModifyCurrentView(
                    DocumentHelpers.GetCounterNumber(selectedDocumentType.DocumentType, selectedDocumentType.DocumentSubtype));
                CurrentEntity.DocumentType = (int)selectedDocumentType.DocumentType;
                CurrentEntity.DocumentSubtype = selectedDocumentType.DocumentSubtype;
                if ((CurrentEntity.DocumentType == (int)DocumentTypes.InvoiceVat && CurrentEntity.DocumentSubtype == (int)InvoiceTypes.RR) ||
                    (CurrentEntity.DocumentType == (int)DocumentTypes.Purchase &&
                     CurrentEntity.DocumentSubtype == (int)PurchaseSybtypes.Document))
                    EditDocumentNumberEnabled = true;
                else
                {
                    EditDocumentNumberEnabled = false;
                }
                RaisePropertyChanged(SelectedDocumentTypeProperty);
            }
        }

        public virtual bool PriceEditionPossible
        {
            get { return priceEditionPossible; }
            set
            {
                if (value == priceEditionPossible) return;
                priceEditionPossible = value;
                // The net and gross sale-price inputs depend on this flag, so they are raised as
                // well.
                RaisePropertyChanged(PriceEditionPossibleProperty);
                RaisePropertyChanged(NetPriceInputProperty);
                RaisePropertyChanged(GrossPriceInputProperty);
            }
        }

        public virtual bool PurchasePriceVisible
        {
            get { return purchasePriceVisible; }
            set
            {
                if (value == purchasePriceVisible) return;
                purchasePriceVisible = value;
                RaisePropertyChanged(PurchasePriceVisibleProperty);
            }
        }
        public virtual bool DiscountValueVisible
        {
            get
            {
                // Read from DocumentsSettings on every access, so a configuration change shows at
                // the next binding read.
                return (bool)Configuration.Root["DocumentsSettings"]["ShowDiscountValueColumn"].GetValue();
            }
        }
        public virtual bool SizeColumnVisible
        {
            get
            {
                // A true field value forces the column on; false falls back to configuration. The
                // setter can therefore show a column but cannot hide one that configuration shows.
                // The container column and the container and size editor follow the same rule.
                if (sizeColumnVisible) return sizeColumnVisible;
                return (bool)Configuration.Root["DocumentsSettings"]["ShowSizeColumn"].GetValue();
            }
            set
            {
                sizeColumnVisible = value;
                RaisePropertyChanged("SizeColumnVisible");
            }
        }
        public virtual bool SourceCountryVisible
        {
            get
            {
                return (bool)Configuration.Root["DocumentsSettings"]["ShowSourceCountryColumn"].GetValue();
            }
        }
        public virtual bool SerialNumberVisible
        {
            get
            {
                return (bool)Configuration.Root["DocumentsSettings"]["ShowSerialNumberColumn"].GetValue();
            }
        }
        public virtual bool ContainerColumnVisible
        {
            get
            {
                if (containerColumnVisible) return containerColumnVisible;
                return (bool)Configuration.Root["DocumentsSettings"]["ShowContainerColumn"].GetValue();
            }
            set
            {
                containerColumnVisible = value;
                RaisePropertyChanged("ContainerColumnVisible");
            }
        }
        public virtual bool ContainerSizeEditorVisible
        {
            get
            {
                if (containerSizeEditorVisible) return containerSizeEditorVisible;
                return (bool)Configuration.Root["DocumentsSettings"]["ShowContainerAndSizeEditor"].GetValue();
            }
            set
            {
                containerSizeEditorVisible = value;
                RaisePropertyChanged("ContainerSizeEditorVisible");
            }
        }
        public virtual bool StockActionPossible
        {
            get { return stockActionPossible; }
            set
            {
                if (value == stockActionPossible) return;
                stockActionPossible = value;
                RaisePropertyChanged(StockActionPossibleProperty);
                RaisePropertyChanged(TableReadOnlyProperty);
            }
        }
        public virtual bool SendActionPossible
        {
            get { return sendActionPossible; }
            set
            {
                if (value == sendActionPossible) return;
                sendActionPossible = value;
                RaisePropertyChanged(SendActionPossibleProperty);
            }
        }
        public virtual bool RevertSendActionPossible
        {
            get { return revertSendActionPossible; }
            set
            {
                if (value == revertSendActionPossible) return;
                revertSendActionPossible = value;
                RaisePropertyChanged(RevertSendActionPossibleProperty);
            }
        }
        public virtual bool PerformStockAction
        {
            get { return performStockAction; }
            set
            {
                if (value == performStockAction) return;
                performStockAction = value;
                RaisePropertyChanged(PerformStockActionProperty);
            }
        }
        public virtual bool DocumentSent
        {
            get { return documentSent; }
            set
            {
                if (value == documentSent) return;
                documentSent = value;
                RaisePropertyChanged(DocumentSentProperty);
            }
        }

        public decimal CurrentDocumentPositionPurchasePrice
        {
            get
            {
                // The gross purchase price is edited when gross values are in use and purchase
                // input is not forced to net; otherwise the net price is edited. The setter lets
                // PriceRecalculate derive the other price of the entry row from the one just
                // typed.
                if (ApplicationContext.UseGrossValues && !(bool)Configuration.Root["DocumentsSettings"]["InputPurchasePriceInNetPrice"].GetValue())
                {
                    return CreatedDocumentPosition.PurchaseGrossPrice;
                }
                return CreatedDocumentPosition.PurchasePrice;
            }
            set
            {
                if (ApplicationContext.UseGrossValues && !(bool)Configuration.Root["DocumentsSettings"]["InputPurchasePriceInNetPrice"].GetValue())
                {
                    CreatedDocumentPosition.PurchaseGrossPrice = value;
                    PriceRecalculate(CreatedDocumentPosition, new PropertyChangedEventArgs("PurchaseGrossPrice"));
                    RaisePropertyChanged(CurrentDocumentPositionPurchasePriceProperty);
                }
                else
                {
                    CreatedDocumentPosition.PurchasePrice = value;
                    PriceRecalculate(CreatedDocumentPosition, new PropertyChangedEventArgs("PurchasePrice"));
                    RaisePropertyChanged(CurrentDocumentPositionPurchasePriceProperty);
                }
            }
        }
        public decimal CurrentDocumentPositionPrice
        {
            get
            {
                // Same pattern for the sale price; only UseGrossValues decides between gross and
                // net.
                if (ApplicationContext.UseGrossValues)
                    return CreatedDocumentPosition.GrossPrice;
                return CreatedDocumentPosition.Price;
            }
            set
            {
                if (ApplicationContext.UseGrossValues)
                {
                    CreatedDocumentPosition.GrossPrice = value;
                    PriceRecalculate(CreatedDocumentPosition, new PropertyChangedEventArgs("GrossPrice"));
                    RaisePropertyChanged(CurrentDocumentPositionPriceProperty);
                }
                else
                {
                    CreatedDocumentPosition.Price = value;
                    PriceRecalculate(CreatedDocumentPosition, new PropertyChangedEventArgs("Price"));
                    RaisePropertyChanged(CurrentDocumentPositionPriceProperty);
                }
            }
        }
        public void OrderPositionsAlphabetically()
        {
            // Renumbers all positions 1 to n in name order, then rebuilds the collection in that
            // order. PriceRecalculate ignores PositionNumber changes, so no price work runs for
            // each renumbered line.
            var positions = CurrentEntity.Positions.OrderBy(pos => pos.PositionName).ToList();
            int i = 1;
            foreach(var pos in positions)
            {
                pos.PositionNumber = i;
                i++;
            }
            CurrentEntity.Positions = new ObservableCollection<DocumentPosition>(CurrentEntity.Positions.OrderBy(pos => pos.PositionNumber));
        }

        public bool NetPurchasePriceInput
        {
            get
            {
                // Net purchase input is allowed in edit mode unless gross values are used without
                // the net-input override. In edit mode, exactly one of this and
                // GrossPurchasePriceInput is true.
                return (!ApplicationContext.UseGrossValues || (bool)Configuration.Root["DocumentsSettings"]["InputPurchasePriceInNetPrice"].GetValue()) && InEditMode;
            }
        }

        public bool GrossPurchasePriceInput
        {
            get
            {
                return ApplicationContext.UseGrossValues && !(bool)Configuration.Root["DocumentsSettings"]["InputPurchasePriceInNetPrice"].GetValue() && InEditMode;
            }
        }

        public bool NetPriceInput
        {
            // Sale-price inputs also need PriceEditionPossible and a writable table, besides the
            // net or gross mode.
            get
            { return !ApplicationContext.UseGrossValues && InEditMode && PriceEditionPossible && !TableReadOnly; }
        }

        public bool GrossPriceInput
        {
            get
            { return ApplicationContext.UseGrossValues && InEditMode && PriceEditionPossible && !TableReadOnly; }
        }

        public virtual string PurchaseNetPriceHeader
        {
            get
            {
                // Specification documents label purchase columns as suggested prices. These
                // getters need SelectedDocumentType to be set.
                if(SelectedDocumentType.DocumentType == DocumentTypes.Specification)
                    return DocumentStrings.ResourceManager.GetString("SuggestedNetPrice");
                return DocumentStrings.ResourceManager.GetString("PurchaseNetPrice");
            }
        }

        public virtual string PurchaseGrossPriceHeader
        {
            get
            {
                if (SelectedDocumentType.DocumentType == DocumentTypes.Specification)
                    return DocumentStrings.ResourceManager.GetString("SuggestedGrossPrice");
                return DocumentStrings.ResourceManager.GetString("PurchaseGrossPrice");
            }
        }
        public virtual string TotalPurchaseSummaryHeader
        {
            get
            {
                if (SelectedDocumentType.DocumentType == DocumentTypes.Specification)
                    return DocumentStrings.ResourceManager.GetString("TotalSuggestedSummaryHeader");
                return DocumentStrings.ResourceManager.GetString("TotalPurchaseSummary");
            }
        }
        public virtual string PurchasePriceHeader
        {
            get
            {
                // Picks the gross or net label with the same rule used for purchase-price input,
                // then the specification or purchase wording.
                if (ApplicationContext.UseGrossValues && !(bool)Configuration.Root["DocumentsSettings"]["InputPurchasePriceInNetPrice"].GetValue())
                {
                    if (SelectedDocumentType.DocumentType == DocumentTypes.Specification)
                        return DocumentStrings.ResourceManager.GetString("SuggestedGrossPrice");
                    return DocumentStrings.ResourceManager.GetString("PurchaseGrossPrice");
                }
                if (SelectedDocumentType.DocumentType == DocumentTypes.Specification)
                    return DocumentStrings.ResourceManager.GetString("SuggestedNetPrice");
                return DocumentStrings.ResourceManager.GetString("PurchaseNetPrice");
            }
        }

        /// <summary>
        /// Merges stored payments into the payment list by type. For a type already present, the
        /// paid value is added to its amount; a new type gets its own entry. The list is then
        /// replaced by a copy, so a new reference is assigned, and payments are recalculated.
        /// Editing is turned off.
        /// </summary>
        private void AddSavedPayments(IList<Document> documentPayments)
        {
            InEditMode = false;
            foreach (var documentPayment in documentPayments)
            {
                if(CurrentEntity.PaymentsValues.Exists(pay => pay.PaymentType == documentPayment.PaymentType))
                {
                    var paymentValue = CurrentEntity.PaymentsValues.Single(pay => pay.PaymentType == documentPayment.PaymentType);
                    paymentValue.SetNewValue(paymentValue.PaymentValue + documentPayment.PaidValue);
                }
                else
                {
                    var possiblePaymentValue = new PossiblePaymentValue
                    {
                        PaymentType = documentPayment.PaymentType.GetValueOrDefault(),
                        DisplayName = EnumHelper.GetEnumDisplayString(documentPayment.PaymentType.GetValueOrDefault(),
                                                                      ApplicationContext.CurrentCulture),
                        OwningDocument = CurrentEntity
                    };
                    possiblePaymentValue.SetNewValue(documentPayment.PaidValue);
                    CurrentEntity.PaymentsValues.Add(possiblePaymentValue);
                }
            }
            var paymentValues = CurrentEntity.PaymentsValues;
            CurrentEntity.PaymentsValues = new List<PossiblePaymentValue>(paymentValues);
            CurrentEntity.RecalculatePayments();
        }
            
        private bool PerformDocumentSave()
        {
            int newPosNumber = 1;
            // Renumbers positions 1 to n in their current order, so gaps left by removed lines
            // disappear before the save.
            foreach(var pos in CurrentEntity.Positions.OrderBy(po => po.PositionNumber))
            {
                pos.PositionNumber = newPosNumber;
                newPosNumber++;
            }
            // BeforeSaveAction runs before the service save. AfterSaveAction and the notifications
            // run only once the save has returned.
            additionalDocumentAction.BeforeSaveAction(CurrentEntity);
            Document result;
            try
            {
                result = UsedDocumentService.Save(CurrentEntity);
            }
            catch(NHibernate.Exceptions.GenericADOException e)
            {
                // A unique-key violation on the document number is reported as a counter problem
                // and returns false. Every other database error is rethrown.
                if(e.InnerException != null && e.InnerException.Message.Contains("violation of PRIMARY or UNIQUE KEY constraint \"UQ_DOCUMENT\" on table \"DOCUMENT\""))
                {
                    InteractionHelper.ShowWarningMessage("Nastąpiła próba zapisu dokumentu z istniejącym już numerem dokumentu." +
                        "Należy poprawić licznik dokumentów w konfiguracji na prawidłowy kolejny numer dokumentu.");
                    return false;
                }
                throw;
            }
            // Announces each document linked to the saved result. A correction also republishes
            // its source, reloaded by Id, as edited.
            foreach (var doc in result.Documents)
            {
                UpdatesNotifier.PublishAdd(doc, true);
            }
            if (CurrentEntity.DocumentType == (int)DocumentTypes.CorrectionInvoice)
                UpdatesNotifier.PublishEdit(UsedDocumentService.GetById(CurrentEntity.SourceDocument.Id ?? 0), true, false);
            additionalDocumentAction.AfterSaveAction(result);
            // When a paid amount exists and ShowChangeView is on, the change calculator opens with
            // that amount before the method returns.
            if(CurrentEntity.PaidValue > 0)
            {
                if((bool)Configuration.Root["DocumentsSettings"]["ShowChangeView"].GetValue())
                {
                    ChangeCalculateView calculateView = createChangeCalculate();
                    calculateView.SetValueToPay(CurrentEntity.PaidValue);
                    calculateView.ShowDialog();
                }
            }
            RaisePropertyChanged(CurrentEntityProperty);
            return true;
        }

        private void AssignOfferIdToPositions(bool revertStockOperation = false)
        {
            // For corrections, the source document's positions are linked as well, so stock checks
            // cover both documents.
            AssignOfferIdsForDocument(CurrentEntity, revertStockOperation);
            if (CurrentEntity.DocumentType == (int)DocumentTypes.CorrectionInvoice)
            {
                AssignOfferIdsForDocument(CurrentEntity.SourceDocument, revertStockOperation);
            }
        }

        private void AssignOfferIdsForDocument(Document document, bool revertStockOperation = false)
        {            
            // Restores the offer and product link from each position's stock record. It then
            // checks that the offer still exists in the full offer list: a missing offer clears
            // the link, and an inactive offer skips the remaining checks.
            foreach(var position in document.Positions)
            {
                if(position.Stock != null)
                {
                    position.OfferItemId = position.Stock.OfferItem.Id;
                    position.Product = position.Stock.OfferItem.Product;
                }
                if (position.OfferItemId != null)
                {
                    OfferItem offerItem = baseOfferItemList.Items.FirstOrDefault(of => of.Id == position.OfferItemId);
                    if(offerItem != null)
                        position.Product = offerItem.Product;
                    if (offerItem == null)
                        position.OfferItemId = null;
                    else if (offerItem.ActivityStatus != OfferActiveTypes.Active)
                        continue;
                    // The stock-change confirmations apply when the first position's factor is
                    // zero or below, or when neither offer-generation option is on. They are
                    // skipped when reverting, when name and price still match the offer, when the
                    // Plus module is not loaded, or when stock is off.
                    if (offerItem != null 
                        &&
                        (document.Positions[0].StockChangeFactor <= 0
                            || (!(bool) Configuration.Root["OfferItems"]["GenerateOfferPlants"].GetValue()
                                && !(bool) Configuration.Root["OfferItems"]["GenerateOfferAll"].GetValue())))
                    {
                        if (revertStockOperation || (position.PositionName == offerItem.ProductName &&
                                                     position.Price == offerItem.RetailPrice)) continue;
                        if(!ApplicationContext.PlusModuleLoaded || !StockActionPossible) continue;
                        // A name change is asked about first, and a price change only when the
                        // name matches. If the user declines, offer, product and stock are
                        // detached, so the line no longer moves that offer's stock.
                        if (position.PositionName != offerItem.ProductName)
                        {
                            if (!InteractionHelper.ShowConfirmationQuestion(
                                "Pozycja nr:" +
                                position.PositionNumber + " zmieni stan magazynowy pozycji o innej nazwie: " +
                                offerItem.ProductName + " i cenie '" +
                                offerItem.RetailGrossPrice + "'. Czy wykonać te zmiany?",
                                InteractionHelper.ConfirmationType.Custom))
                            {
                                position.OfferItemId = null;
                                position.Product = null;
                                position.Stock = null;
                            }
                        }
                        else if (position.Price != offerItem.RetailPrice)
                        {
                            if (!InteractionHelper.ShowConfirmationQuestion(
                                "Pozycja nr:" +
                                position.PositionNumber + " zmieni stan magazynowy pozycji o nazwie: " +
                                offerItem.ProductName + " i innej cenie '" +
                                offerItem.RetailGrossPrice + "'. Czy wykonać te zmiany?",
                                InteractionHelper.ConfirmationType.Custom))
                            {
                                position.OfferItemId = null;
                                position.Product = null;
                                position.Stock = null;
                            }
                        }
                    }
                }
            }
        }

        private void PriceRecalculate(object position, PropertyChangedEventArgs arguments)
        {
            // PositionNumber changes are skipped, so renumbering triggers no price work. Any other
            // change recomputes prices through the helper, then raises the purchase total and
            // refreshes the summary.
            if (arguments.PropertyName == "PositionNumber") return;
            DocumentHelpers.PriceRecalculate(position, arguments);
            RaisePropertyChanged(TotalPurchaseValueProperty);
            RefreshSummary(null, new PropertyChangedEventArgs("TotalValue"));
        }
        private void RevertStockManipulationCommandAction()
        {
            // Passing true skips the name and price confirmations. Stock is rolled back only if
            // the additional action's verification passes; after that the edit is published and
            // the window closes.
            AssignOfferIdToPositions(true);
            if (!additionalDocumentAction.VerifyAction(CurrentEntity, true)) return;
            additionalDocumentAction.RollbackStockAction(CurrentEntity);
            UpdatesNotifier.PublishEdit(CurrentEntity, true, false);
            InteractionHelper.ShowStatusWindow(DisplayingWindow);
            CloseAction();
        }

        private void DocumentFromSelectedCommandAction()
        {
            DocumentTypeChooserView typeChooser = createDocumentTypeChooser();
            typeChooser.ShowDialog();
            if ((typeChooser.SelectedDocumentType == null)) return;
            // Opens a new editor of the chosen type, filled with this document's checked
            // positions. For the Specification counter with subtype 1, remarks and sale time are
            // copied and one-copy printing starts directly, without showing the new editor.
            var docCreator = documentEditorFactory.GetViewForDocument((int)typeChooser.SelectedDocumentType);
            ((DocumentEditorViewModel)docCreator.DataContext).CreateDocumentFromDocuments(new[] { CurrentEntity }, true);
            if (typeChooser.SelectedDocumentType == DocumentHelpers.GetCounterNumber(DocumentTypes.Specification, 1))
            {
                ((DocumentEditorViewModel)docCreator.DataContext).CurrentEntity.Remarks = CurrentEntity.Remarks;
                ((DocumentEditorViewModel)docCreator.DataContext).CurrentEntity.SaleTime = CurrentEntity.SaleTime;
                PrintOptionsView printOptions = createPrintOptionsView();
                ((PrintOptionsViewModel)printOptions.DataContext).NumberOfCopies = 1;
                printOptions.Print(((DocumentEditorViewModel)docCreator.DataContext).CurrentEntity);
                printOptions.ShowDialog();
            }
            else
            {
                docCreator.Show();
            }
        }

        private void LabelsFromSelectedCommandAction()
        {
            var selectedPositions = CurrentEntity.Positions.Where(pos => pos.IsChecked).ToList();
            // Nothing opens until at least one position is checked.
            if(selectedPositions.Count ==0)
            {
                InteractionHelper.ShowInformationMessage("Aby wydrukować etykiety proszę zaznaczyć, " +
                                                         "dla których pozycji dokumentu.");
            }else
            {
                var labelsView = createLabelProjectChooser();
                labelsView.SetSelectedPositions(selectedPositions);
                labelsView.Show();
            }
            
        }
        private void PositionInDocumentsCommandAction()
        {
            // Needs a stored document and a selected position. Lines in derived documents match by
            // equal name or by the same stock record Id.
            if (CurrentEntity.Id == null)
            {
                InteractionHelper.ShowInformationMessage("Aby wykonać zestawienie dokument musi być zapisany.");
                return;
            }
            if (SelectedDocumentPosition == null)
            {
                InteractionHelper.ShowInformationMessage("Aby wykonać zestawienie zaznacz jedna z pozycji dokumentu.");
                return;
            }
            var posCompareView = createPositionCompareView();
            var documents = usedDocumentService.GetDerivedDocuments(CurrentEntity);
            foreach (var doc in documents)
            {
                foreach (var pos in from pos in doc.Positions
                                    where pos.PositionName == SelectedDocumentPosition.PositionName
                                        || (pos.Stock != null && SelectedDocumentPosition.Stock != null
                                            && pos.Stock.Id == SelectedDocumentPosition.Stock.Id)
                                    select pos)
                {
                    ((PositionCompareViewModel)posCompareView.DataContext).Positions.Add(pos);
                }
            }
            posCompareView.Show();

        }

        private void PerformStockManipulationCommandAction()
        {
            AssignOfferIdToPositions();
            // The stock timestamp is set before verification, so VerifyAction sees it. If
            // verification fails, the method returns with the timestamp still on the entity and
            // the window open.
            CurrentEntity.StockModificationTime = DateTime.Now;
            if (!additionalDocumentAction.VerifyAction(CurrentEntity, false)) return;
            additionalDocumentAction.PerformStockAction(CurrentEntity);

            UpdatesNotifier.PublishEdit(CurrentEntity, true, false);
            InteractionHelper.ShowStatusWindow(DisplayingWindow);
            CloseAction();
        }

        private void SendCommandAction()
        {
            // Sending starts with a full SaveCommandAction, so a document outside edit mode cannot
            // be sent. Every branch that marks the document as sent sets DeliveryTime, saves
            // through the service directly, publishes the edit and closes the window.
            if (!SaveCommandAction())
            {
                InteractionHelper.ShowErrorMessage("Nie udało się zapisać dokumentu. Wysyłka e-mail została anulowana.");
                return;
            }
            // Without a contractor or a contractor email, the only choice is to mark the document
            // as sent; declining leaves it unchanged.
            if (CurrentEntity.ReceiverContractor == null || string.IsNullOrWhiteSpace(CurrentEntity.ReceiverContractor.Email))
            {
                if (InteractionHelper.ShowConfirmationQuestion(
                    "Kontrahent nie posiada wprowadzonego adresu e-mail. Czy oznaczyć dokument jako wysłany? Żaden e-mail nie zostanie wysłany przez program!",
                    InteractionHelper.ConfirmationType.Custom))
                {
                    CurrentEntity.DeliveryTime = DateTime.Now;
                    UsedDocumentService.Save(CurrentEntity);
                    UpdatesNotifier.PublishEdit(CurrentEntity, true, false);
                    InteractionHelper.ShowStatusWindow(DisplayingWindow);
                    CloseAction();
                }
            }
            else
            {
                // Declining the email still offers to mark the document as sent without mailing
                // it.
                if (!InteractionHelper.ShowConfirmationQuestion(
                   "Czy na pewno wysłać e-mail z dokumentem pod adres: " + CurrentEntity.ReceiverContractor.Email + "?",
                   InteractionHelper.ConfirmationType.Custom))
                {
                    if (!InteractionHelper.ShowConfirmationQuestion(
                   "Czy oznaczyć dokument jako wysłany? Żaden e-mail nie zostanie wysłany przez program!",
                   InteractionHelper.ConfirmationType.Custom)) return;
                    CurrentEntity.DeliveryTime = DateTime.Now;
                    UsedDocumentService.Save(CurrentEntity);
                    UpdatesNotifier.PublishEdit(CurrentEntity, true, false);
                    InteractionHelper.ShowStatusWindow(DisplayingWindow);
                    CloseAction();
                    return;
                }
                // The document is exported to Excel. The attachment path is
                // Constants.TempFilesPath joined with the document name and number, where slashes
                // and backslashes become dashes, so 7/A becomes 7-A. DeliveryTime is set only when
                // the mail call reports success.
                ExportHelper exportHelper = createExportHelper();
                exportHelper.ExportDocumentToExcel(CurrentEntity, true);
                bool result = SendEmail.SendEmailWithFile(CurrentEntity.ReceiverContractor.Email,
                                                                  "Witam,\nPrzesyłam " + DocumentHelpers.GetDocumentName(CurrentEntity.DocumentType, CurrentEntity.DocumentSubtype) + ". " +
                                                                  "Prosimy o potwierdzeni otrzymania i możliwie szybką odpowiedź.\n\n" +
                                                                  "Z poważaniem\n" + Additional.PersonalData.OwnerContractor.Name, "Dokument",
                                                                  Path.Combine(Constants.TempFilesPath,
                                                                               DocumentHelpers.GetDocumentName(CurrentEntity.DocumentType, CurrentEntity.DocumentSubtype) +
                                                                               CurrentEntity.DocumentNumber.Replace("/", "-").Replace(@"\", "-") + ".xlsx"));
                if (result)
                {
                    CurrentEntity.DeliveryTime = DateTime.Now;
                    UsedDocumentService.Save(CurrentEntity);
                    UpdatesNotifier.PublishEdit(CurrentEntity, true, false);
                    InteractionHelper.ShowStatusWindow(DisplayingWindow);
                    CloseAction();
                }
            }
        }

        public void SaveAsXmlCommandAction()
        {
            // Saves first only in edit mode; a locked document is exported as stored.
            if (InEditMode)
                if (!SaveCommandAction())
                {
                    InteractionHelper.ShowErrorMessage("Nie udało się zapisać dokumentu. Eksport anulowany.");
                    return;
                }
            // Slashes and backslashes in the number become dashes, so the suggested file name
            // holds no path separators.
            string fileName = "dokument_" + CurrentEntity.DocumentNumber.Replace("/", "-").Replace(@"\", "-") + ".xml";
            var dlg = new Microsoft.Win32.SaveFileDialog { FileName = fileName, DefaultExt = ".xml", Filter = "Pdf documents (.xml)|*.xml" };
            if (dlg.ShowDialog() == true)
            {
                string file = dlg.FileName;
                try
                {
                    // An existing file is deleted first. An IOException is reported, but the
                    // export still goes ahead.
                    if (File.Exists(file))
                        File.Delete(file);
                }
                catch (IOException)
                {
                    InteractionHelper.ShowErrorMessage("Nie można usunąć pliku. " +
                        "Sprawdź czy jest dostęp do pliku i czy nie jest on aktualnie używany.");
                }

                ExportHelper helper = createExportHelper();                
                helper.ExportDocumentToXml(CurrentEntity).Save(file);

                InteractionHelper.ShowStatusWindow("Eksport zakończony");
            }
        }

        private void RevertSendCommandAction()
        {
            // Clears the sent mark after confirmation and saves through the service directly,
            // without VerifyDocument.
            if (!InteractionHelper.ShowConfirmationQuestion(
                   "Czy na pewno usunąć oznaczenie dokumenty jako wysłany?",
                   InteractionHelper.ConfirmationType.Custom))
                return;
            CurrentEntity.DeliveryTime = null;
            UsedDocumentService.Save(CurrentEntity);
            UpdatesNotifier.PublishEdit(CurrentEntity, true, false);
            InteractionHelper.ShowStatusWindow(DisplayingWindow);
            CloseAction();
        }

        private void RefreshSummary(object sender, PropertyChangedEventArgs e)
        {
            // Only TotalValue notifications recompute, so the position handlers ignore other
            // property changes. Both totals and the undiscounted total are plain sums over the
            // positions.
            if (e.PropertyName != "TotalValue") return;
            CurrentEntity.TotalValue = CurrentEntity.Positions.Sum(item => item.TotalValue);
            CurrentEntity.NetTotalValue = CurrentEntity.Positions.Sum(item => item.TotalNetValue);
            TotalValueNoDiscount = CurrentEntity.Positions.Sum(item => item.TotalValueWithoutDiscount);
            // A correction takes its paid value from the entered amounts other than LeftToPay
            // before recalculating. Other documents first cap the total paid and current paid
            // values at the new total, so a paid 120 on a total that dropped to 100 becomes 100.
            // They then recompute and re-sum the payments other than LeftToPay.
            if (CurrentEntity.DocumentType == (int)DocumentTypes.CorrectionInvoice)
            {
                CurrentEntity.TotalPaidValue = CurrentEntity.PaymentsValues.Where(pay => pay.PaymentType != PaymentTypes.LeftToPay).Sum(val => val.PaymentValue);
                CurrentEntity.RecalculatePayments();
            }
            else
            {
                if (CurrentEntity.TotalPaidValue > CurrentEntity.TotalValue)
                    CurrentEntity.TotalPaidValue = CurrentEntity.TotalValue;
                if (CurrentEntity.PaidValue > CurrentEntity.TotalValue)
                    CurrentEntity.PaidValue = CurrentEntity.TotalValue;
                CurrentEntity.RecalculatePayments();

                CurrentEntity.TotalPaidValue = CurrentEntity.PaymentsValues.Where(pay => pay.PaymentType != PaymentTypes.LeftToPay).Sum(val => val.PaymentValue);
            }
            // The VAT summary is replaced by a newly built list, so the property setter sees a
            // different reference and notifies.
            VatSummary.Clear();
            VatSummary = DocumentHelpers.CreateVatSummary(CurrentEntity);
            RaisePropertyChanged(TotalPurchaseValueProperty);
        }

        /// <summary>
        /// Builds the suggestion list. With the Plus module and UsePositiveStockOnly, VAT invoices,
        /// their corrections and proformas list only active offers with positive stock. Otherwise
        /// CodeUsedInFilling decides: NoCodeOnList gives an empty list, ProductCode only products,
        /// OfferCode only offers, and other values both. A setting that does not parse counts as
        /// AllOfferCode.
        /// </summary>
        private void PrepareItemsForAutoFill(OfferItemList offerList, ProductList productList)
        {
            CodeUsedInFilling codeUsed;
            if (!Enum.TryParse(Configuration.Root["DocumentsSettings"]["CodeUsedInFilling"].SimpleValue, out codeUsed))
                codeUsed = CodeUsedInFilling.AllOfferCode;

            var list = new List<OfferItem>();
            if (ApplicationContext.PlusModuleLoaded && (bool)Configuration.Root["DocumentsSettings"]["UsePositiveStockOnly"].GetValue()
                && (CurrentEntity != null && (CurrentEntity.DocumentType == (int)DocumentTypes.InvoiceVat
                    || CurrentEntity.DocumentType == (int)DocumentTypes.InvoiceCorrectionVat
                    || CurrentEntity.DocumentType == (int)DocumentTypes.ProformaInvoice)))
            {
                var stockList = stockService.GetAllPositiveStocks();
                list.AddRange(offerList.Items.ToList().Where(of => of.ActivityStatus == OfferActiveTypes.Active && stockList.Any(it => it.OfferItem.Id == of.Id)));
            }
            else if (codeUsed != CodeUsedInFilling.NoCodeOnList)
            {
                if (CodeUsedInFilling.ProductCode != codeUsed)
                {
                    // The three switches add active, inactive and deleted offers for the matching
                    // OfferTypeInDocument values, so OfferItemsAll adds all three groups. A value
                    // matching none of the cases adds no offers.
                    switch ((OfferTypeUsedInFilling)Configuration.Root["OfferItems"]["OfferTypeInDocument"].GetValue())
                    {
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOn:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOn:
                        case OfferTypeUsedInFilling.OfferItemsAll:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOnAndOnto:
                            list.AddRange(
                                offerList.Items.ToList().Where(
                                    of => of.ActivityStatus == OfferActiveTypes.Active));
                            break;
                    }

                    switch ((OfferTypeUsedInFilling)Configuration.Root["OfferItems"]["OfferTypeInDocument"].GetValue())
                    {
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOff:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOn:
                        case OfferTypeUsedInFilling.OfferItemsAll:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOnto:
                            list.AddRange(
                                offerList.Items.ToList().Where(
                                    of => of.ActivityStatus == OfferActiveTypes.Inactive));
                            break;
                    }

                    switch ((OfferTypeUsedInFilling)Configuration.Root["OfferItems"]["OfferTypeInDocument"].GetValue())
                    {
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOnto:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOnAndOnto:
                        case OfferTypeUsedInFilling.OfferItemsAll:
                        case OfferTypeUsedInFilling.OfferItemsWithStatusOffAndOnto:
                            list.AddRange(
                                offerList.Items.ToList().Where(
                                    of => of.ActivityStatus == OfferActiveTypes.Deleted));
                            break;
                    }
                }
                if (codeUsed != CodeUsedInFilling.OfferCode)
                {
                    // Each product becomes an unsaved offer with zero prices and its product code
                    // as offer code, so products without an offer can still be picked. Its Id is
                    // not set, so SelectedOfferItem copies that default Id to the entry row.
                    foreach (var product in productList.Items)
                    {
                        list.Add(new OfferItem
                        {
                            ActivityStatus = OfferActiveTypes.Deleted,
                            RetailPrice = decimal.Zero,
                            BulkPrice = decimal.Zero,
                            Product = product,
                            OfferCode = product.Code,
                            FiscalName = product.FiscalName,
                            ActiveStatus = 1
                        });
                    }
                }
            }
            // Null codes become empty strings, so ordering and code comparisons never meet null.
            foreach (var it in list.Where(of => of.OfferCode == null))
            {
                it.OfferCode = "";
            }
            OfferItemList = list.OrderBy(it => it.OfferCode).ToList();
        }

        private bool ProductAdvancedFilterPredicate(string search, object item)
        {
            // Each new search text starts its own count of shown suggestions.
            if (search != lastSearch)
            {
                lastSearch = search;
                visibileEntries = 0;
            }
            // Items must be Product instances. Only the first MaxCounter (20) products whose name
            // starts with the search text are accepted for one search text: typing Ro shows at
            // most 20 products beginning with Ro. The StartsWith comparison is case-sensitive.
            if (visibileEntries < MaxCounter)
            {
                var prod = (Product)item;
                if (prod.ProductName.StartsWith(search))
                {
                    visibileEntries++;
                    return true;
                }
            }
            return false;
        }

        private void ShowChooseClientWindow()
        {
            // Takes the first chosen contractor if any. Choosing none leaves the contractor
            // unchanged, and focus returns to the code box in both cases.
            ChooserView clientChooser = createChooserView();
            clientChooser.SetSelectionList(ClientsList, false);
            clientChooser.ShowDialog();
            IList<Contractor> result = ((ChooserViewModel)clientChooser.DataContext).SelectedContractors;
            if (result.Count > 0)
            {
                SelectedContractor = result.First();
                RaisePropertyChanged(SelectedContractorProperty);
            }
            ((DocumentEditorView)DisplayingWindow).FocusCodeTextBox();
        }

        private void RemoveSelectedDocumentItem()
        {
            // Both handlers are unsubscribed before removal, so the removed position no longer
            // triggers recalculation; totals are then refreshed for the remaining positions.
            if (SelectedDocumentPosition != null)
            {
                SelectedDocumentPosition.PropertyChanged -= RefreshSummary;
                selectedDocumentPosition.PropertyChanged -= PriceRecalculate;
                CurrentEntity.Positions.Remove(SelectedDocumentPosition);
                RefreshSummary(new object(), new PropertyChangedEventArgs("TotalValue"));
            }
            SelectedDocumentPosition = null;
        }

        private void SelectAllDocumentItems()
        {
            // Checks every position, so the commands that act on checked positions cover the whole
            // document.
            foreach (var pos in CurrentEntity.Positions)
            {
                pos.IsChecked = true;
            }
        }
        public bool ReceiptInvoiceVisible
        {
            get
            {
                // True only for Specification documents, and false while there is no entity.
                if (CurrentEntity != null && CurrentEntity.DocumentType == (int)DocumentTypes.Specification) return true;
                return false;
            }
        }
        /// <summary>
        /// Works like SaveCommandAction but returns false silently outside edit mode and ignores
        /// SelectedDocumentType. After verification and confirmation it always saves the document
        /// as a Specification with no subtype.
        /// </summary>
        private bool SaveSpecificationCommandAction()
        {
            if (!InEditMode)
            {
                return false;
            }
            
            RefreshSummary(null, new PropertyChangedEventArgs("TotalValue"));

            if (PerformStockAction)
                CurrentEntity.StockModificationTime = DateTime.Now;
            else
            {
                CurrentEntity.StockModificationTime = null;
            }
            AssignOfferIdToPositions();
            if (!VerifyDocument()) return false;
            if (!InteractionHelper.ShowConfirmationQuestion("", InteractionHelper.ConfirmationType.Save)) return false;
            CurrentEntity.DocumentType = (int)DocumentTypes.Specification;
            CurrentEntity.DocumentSubtype = DocumentSubtypes.None;
            bool result = PerformDocumentSave();
            return result;
        }
    }
}
