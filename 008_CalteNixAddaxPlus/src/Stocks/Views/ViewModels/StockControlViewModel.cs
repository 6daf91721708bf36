using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.StockDocuments.Views;
using CalteNix.Addax.Plus.Stocks.Database;
using CalteNix.Addax.Plus.Stocks.Entities;
using CalteNix.Addax.Plus.Stocks.Views;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Services;
using CalteNix.Addax.Users;
using CalteNix.AddaxServerApplication;

namespace CalteNix.Addax.Plus.Stocks.Views.ViewModels
{
    /// <summary>
    /// Model widoku dla <see cref="StockControlView"/>
    /// </summary>
    public class StockControlViewModel : AdvancedUserControlViewModel<Stock>
    {
        #region Private fields

        public const string IsStockReadOnlyProperty = "IsStockReadOnly";

        public const string IsOrderingColumnsReadOnlyProperty = "IsOrderingColumnsReadOnly";

        public const string CategoryFilteringControlProperty = "CategoryFilteringControl";

        public const string PlantAdditionalFilteringControlProperty = "PlantAdditionalFilteringControl";

        private bool isStockReadOnly = true;

        private bool isOrderingColumnsReadOnly = true;

        /// <summary>
        /// Widać, jeżeli jest moduł wiele firm
        /// </summary>
        private UIElement plantAdditionalFilteringControl;

        /// <summary>
        /// Serwis do wykonywania działań na magazynie
        /// </summary>
        private readonly IStockService stockService;

        private PlantAdditionalFilter additionalFilter;

        /// <summary>
        /// Fabryka do tworzenia widoków dla dokumentów
        /// </summary>
        private DocumentEditorFactory documentEditorFactory;

        /// <summary>
        /// Metoda tworząca widok przeglądania dokumentów dla magazynu
        /// </summary>
        private Func<DocumentsBrowserView> createStockDocumentsBrowserView;

        /// <summary>
        /// Metoda tworząca kontrolkę przeglądania dokumentów magazynowych
        /// </summary>
        private Func<StockDocumentsControl> createStockDocumentsControl;

        /// <summary>
        /// Metoda tworząca widok do wyboru dodatkowych właściwości dla podsumowania zamówień grupowych
        /// </summary>
        private Func<OrderSummaryPropertiesView> createOrderSummaryPropertiesView;

        /// <summary>
        /// Serwis do wykonywania zadań specyficznych dla magazynu
        /// </summary>
        private IStockDocumentsService stockDocumentsService;

        /// <summary>
        /// Generator podsumowania zamówień
        /// </summary>
        private OrderSummaryGenerator orderSummaryGenerator;

        /// <summary>
        /// Metoda tworząca widok do wyświetlania historii zmian na magazynie
        /// </summary>
        private Func<PositionHistoryView> createPositionHistoryView;

        /// <summary>
        /// Jest to kontrolka pobrana i przekonfigurowana z fabryki
        /// </summary>
        private UIElement categoryFilteringControl;

        /// <summary>
        /// Pochodzi z fabryki i umieszczana jest na osobnej liście
        /// </summary>
        private CategoriesFilterControl categoriesFilter;

        #endregion

        #region Constructor

        public StockControlViewModel(ExportHelper exportHelper, IStockService stockService, StockList stockList, PlantAdditionalFilter plantAdditionalFilter, DocumentEditorFactory documentEditorFactory, OrderSummaryGenerator orderSummaryGenerator, CategoriesFilterControl categoriesFilterControl, Func<DocumentsBrowserView> createStockDocumentsBrowserView, Func<StockDocumentsControl> createStockDocumentsControl, Func<OrderSummaryPropertiesView> createOrderSummaryPropertiesView, Func<PositionHistoryView> createPositionHistoryView, IStockDocumentsService stockDocumentsService)
            : base(exportHelper)
        {
            this.stockService = stockService;
            this.categoriesFilter = categoriesFilterControl;

            #region Dependency Injection
            this.createOrderSummaryPropertiesView = createOrderSummaryPropertiesView;
            this.createStockDocumentsControl = createStockDocumentsControl;
            this.documentEditorFactory = documentEditorFactory;
            this.createStockDocumentsBrowserView = createStockDocumentsBrowserView;
            this.stockDocumentsService = stockDocumentsService;
            this.orderSummaryGenerator = orderSummaryGenerator;
            this.createPositionHistoryView = createPositionHistoryView;
            #endregion

            CategoryFilteringControl = categoriesFilterControl.FilterControl;
            IsStockReadOnly = true;

            CurrentList = stockList;
            // Umieszczam w liście informację, która stock ma zostać zablokowany przy edycji.
            if (stockList.MainStockControl == null)
                stockList.MainStockControl = this;
            
            // The company filter is used only when its module is present; otherwise the field
            // stays null and ViewFilter skips it.
            if (plantAdditionalFilter.ModulePresent)
            {
                PlantAdditionalFilteringControl = plantAdditionalFilter.FilterControl;
                additionalFilter = plantAdditionalFilter;
                // Both filters read from the same view, so they must be given CurrentView after
                // CurrentList has been assigned.
                additionalFilter.UsedView = CurrentView;
            }

            categoriesFilter.UsedView = CurrentView;
            // Reloading the list builds a new view, which the filters are then given.
            PropertyChanged += (s, a) =>
            {
                if (a.PropertyName != CurrentViewProperty) return;
                if (additionalFilter != null) additionalFilter.UsedView = CurrentView;
                categoriesFilter.UsedView = CurrentView;
            };
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Nazwa kontrolki, wykorzystywana przy zapisywaniu w pliku kolejności i szerokości kolumn.
        /// </summary>
        public override string ControlName
        {
            get { return "StockTable"; }
        }

        /// <summary>
        /// Implementacja filtrowania dla konkretnej listy
        /// dodatkowe filtrowanie po kategoriach i grupach
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            var stock = ((Stock)e.Item);

            // firmowe filtrowanie jest ważniejsze
            if (PlantAdditionalFilteringControl != null)
            {
                // The company filter is checked first; a rejected item stops here, so the category
                // filter and search are never run for it.
                if (!additionalFilter.AdditionalFilterAction(PlantAdditionalFilteringControl, stock.OfferItem))
                {
                    e.Accepted = false;
                    return;
                }
            }

            if (!categoriesFilter.AdditionalFilterAction(CategoryFilteringControl, stock.OfferItem))
            {
                e.Accepted = false;
                return;
            }

            // An item that passes both filters but does not match the search term keeps its
            // earlier Accepted value instead of being set to false.
            if (ContainsSearchTerm(e, stock.ToString()))
                e.Accepted = true;
        }

        public virtual UIElement CategoryFilteringControl
        {
            get { return categoryFilteringControl; }
            set
            {
                categoryFilteringControl = value;
                RaisePropertyChanged(CategoryFilteringControlProperty);
            }
        }

        /// <summary>
        /// Zapisanie wysłania danych o dokononej edycji dla stock.
        /// </summary>
        internal bool SaveAllStocks()
        {
            var answer = InteractionHelper.ShowConfirmationDialog("Czy zapisać wprowadzone zmiany w magazynie?", InteractionHelper.ConfirmationType.YesNoCancel);
            if (answer == MessageBoxResult.Yes)
            {
                // Toggling ends the edit mode that was started before this call; Yes and No both
                // leave it, while Cancel keeps the grid editable and returns false.
                IsStockReadOnly = !IsStockReadOnly;
                // Every row of the source collection goes onto the document, not only the filtered
                // rows, and the numbering starts at 1.
                var stocktakingDocument = this.stockDocumentsService.CreateNew();
                stocktakingDocument.DocumentType = (int)DocumentTypes.StockModification;
                stocktakingDocument.DocumentSubtype = DocumentSubtypes.None;

                // pozycja na dokumencie
                int stocktakingPosition = 1;
                // tworzę listę dokumentów wejściowych
                var listOfStockIncomingDocuments = stockDocumentsService.GetIncomingDocuments();
                foreach (var stockItem in ((System.Collections.IEnumerable)CurrentView.Source).Cast<Stock>())
                {
                    stocktakingPosition = AddStocktakingPositions(stockItem, stocktakingDocument, stocktakingPosition, listOfStockIncomingDocuments);
                }

                DocumentEditorView stockDocumentsBrowserView =
                    documentEditorFactory.GetViewForDocument(
                        DocumentHelpers.GetCounterNumber((DocumentTypes)stocktakingDocument.DocumentType,
                                                         stocktakingDocument.DocumentSubtype));
                ((DocumentEditorViewModel)stockDocumentsBrowserView.DataContext).SetEntityForEdit(stocktakingDocument);
                ((DocumentEditorViewModel)stockDocumentsBrowserView.DataContext).PerformStockAction = true;
                stockDocumentsBrowserView.Show();
                return true;
            }
            if (answer == MessageBoxResult.No)
            {
                IsStockReadOnly = !IsStockReadOnly;
                ((StockList)CurrentList).FetchStocksFromDb();
                CurrentList = CurrentList;
                return true;
            }
            return false;
        }

        internal bool SaveOrderNumberChanges()
        {
            var answer = InteractionHelper.ShowConfirmationDialog("Czy zapisać wprowadzone zmiany w ilościach dla zamówień?", InteractionHelper.ConfirmationType.YesNoCancel);
            if (answer == MessageBoxResult.Yes)
            {
                IsOrderingColumnsReadOnly = !IsOrderingColumnsReadOnly;

                var bw = new BackgroundWorker() { WorkerReportsProgress = true };

                // Saving runs on a background thread, so CurrentList.Items must not be changed
                // while the worker runs.
                bw.DoWork +=
                    (s, a) =>
                    stockService.SaveBatchStocks(CurrentList.Items);

                bw.RunWorkerCompleted +=
                    (s, a) =>
                        {
                            // In server mode other clients are notified through the id of the
                            // first item only; an empty list sends nothing, and a null id is sent
                            // as 0.
                            if (a.Error == null && ApplicationContext.InServerMode && CurrentList.Items.Count > 0)
                            {
                                ServiceCallHelper.UpdatePerformed(EntityTypes.StockModification, CurrentList.Items[0].Id ?? 0, false, false, true);
                            }
                        };

                // Completion handlers run in the order they were attached, so the server notice is
                // sent before the progress view is closed.
                bw.RunWorkerCompleted += (send, conplArg) =>
                {
                    InteractionHelper.HideProgressView();
                    if (conplArg.Error != null)
                    {
                        InteractionHelper.ShowErrorMessage("Nie udało się zapisać zmian: " + conplArg.Error.Message);
                        return;
                    }
                    InteractionHelper.ShowStatusWindow("Zapisano");
                };

                InteractionHelper.ShowProgressView();
                bw.RunWorkerAsync();

                return true;
            }
            if (answer == MessageBoxResult.No)
            {
                IsOrderingColumnsReadOnly = !IsOrderingColumnsReadOnly;
                ((StockList)CurrentList).FetchStocksFromDb();
                CurrentList = CurrentList;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Dodaje pozycję do dokumentu inwentaryzacji wraz z wyliczeniem wartości
        /// pozycji dokumentu magazynowego, przyjmowana jest wartość
        /// zakupu, nie cena magazynowa
        /// </summary>
        /// <param name="stockItem">Pojedynczy obiekt dla widoku magazynu</param>
        /// <param name="stocktakingDocument">Utworzony dokument inwentaryzacji</param>
        /// <param name="stocktakingPosition">numer pozycji dokumentu</param>
        /// <param name="listOfStockIncomingDocuments">lista dokumentów zakupu i produkcji</param>
        /// <returns>Zwracana jest pozycja stocktakingPosition</returns>
        static int AddStocktakingPositions(Stock stockItem, Document stocktakingDocument, int stocktakingPosition, IList<Document> listOfStockIncomingDocuments)
        {
            // The stock quantity is spread over earlier incoming documents in their given order,
            // each split taking that document's purchase price. Example: quantity 10 against
            // matching positions of 4 and 8 gives positions of 4 and 6; if only 4 were found, a
            // second position of 6 is added at price 0. Zero or negative quantities add no
            // position.
            var differenceQuantity = stockItem.Quantity;

            // Wydawanie na minus - jest blokowane przez system
            if (differenceQuantity > 0)
            {
                // stan inwentury na plusie
                foreach (var document in listOfStockIncomingDocuments)
                {
                    // wyjście, jeśli cała ilość została już rozpisana
                    if (differenceQuantity <= 0)
                        break;

                    // pozycje z dokumentu odnoszące się do danej pozycji magazynowej
                    var correspondingPositions = document.Positions.Where(pos => pos.PositionName == stockItem.ProductName && pos.Price == stockItem.ProductRetailNetPrice && pos.PurchasePrice > 0);

                    if (correspondingPositions.Any())
                        foreach (var correspondingPosition in correspondingPositions)
                        {
                            if (differenceQuantity <= 0)
                                break;
                            // jest większa w znalezionych pozycjach dokumentu
                            if (correspondingPosition.Quantity > differenceQuantity)
                            {
                                // jest w reszcie pozycji dokumentu
                                stocktakingPosition = CreateStocktakingPosition(stockItem, stocktakingDocument, stocktakingPosition, differenceQuantity, correspondingPosition.PurchasePrice, correspondingPosition.PurchaseGrossPrice);
                                // wyjście z próby wprowadzenia ilości na dokument rozpięty
                                differenceQuantity = 0;
                                break;
                            }
                            // quantity pozycji dokumentu jest mniejsza od pozostałej ilości
                            stocktakingPosition = CreateStocktakingPosition(stockItem, stocktakingDocument, stocktakingPosition, correspondingPosition.Quantity, correspondingPosition.PurchasePrice, correspondingPosition.PurchaseGrossPrice);
                            differenceQuantity -= correspondingPosition.Quantity;
                            // próba znalezienie pozycji na dokumencie kolejnym jeśli trzeba zostanie wykonana po wyjściu z tej pętli
                        }
                }

                // Quantity not covered by any purchase still goes on the document, with zero net
                // and gross purchase prices, so the stocktaking total always equals the stock
                // quantity.
                if (differenceQuantity > 0)
                {
                    // utworzenie pozycji z niepokrytej ilości
                    stocktakingPosition = CreateStocktakingPosition(stockItem, stocktakingDocument, stocktakingPosition, differenceQuantity, 0, 0);
                }
            }

            return stocktakingPosition;
        }

        /// <summary>
        /// Umieszczenie pozycji dokumentu inwentaryzacji
        /// </summary>
        /// <param name="stockItem">Pozycja dokumentu</param>
        /// <param name="stocktakingDocument">Dokument Inwentaryzacji</param>
        /// <param name="stocktakingPosition">Numer pozycji dokumentu</param>
        /// <param name="quantity">Ilość na pozycji</param>
        /// <param name="netPurchasePrice">Netto cena zakupu magazynowa</param>
        /// <param name="grossPurchasePrice">Brutto cana zakupu magazynowa</param>
        /// <returns>Wypełniana została pozycja <see cref="DocumentPosition"/></returns>
        static int CreateStocktakingPosition(Stock stockItem, Document stocktakingDocument, int stocktakingPosition, decimal quantity, decimal netPurchasePrice, decimal grossPurchasePrice)
        {
            // Each call adds exactly one position and returns the next free number, so callers
            // must pass the returned value on to keep the numbering continuous.
            var position = AdditionalDocumentActionStock.CreateDocumentPosition(stockItem, stocktakingDocument,
                                                                stocktakingPosition);
            position.StockAfter = quantity;
            // The stocktaking document sets the level through StockAfter rather than through a
            // change factor, so the factor is zeroed before the position is used.
            position.StockChangeFactor = 0; // na inwentaryzacji działa inaczej i trzeba to wyzerować przed plusem
            position.Quantity = quantity;
            position.PurchasePrice = netPurchasePrice;
            position.PurchaseGrossPrice = grossPurchasePrice;
            stocktakingPosition++;
            stocktakingDocument.Positions.Add(position);

            return stocktakingPosition;
        }

        /// <summary>
        /// Podanie do widoku wiadomości czy stocki są blokowane ze względu na to, iż trwa ich edycja
        /// </summary>
        public bool IsStockReadOnly
        {
            get { return isStockReadOnly; }
            set
            {
                isStockReadOnly = value;
                RaisePropertyChanged(IsStockReadOnlyProperty);
            }
        }

        public bool IsOrderingColumnsReadOnly
        {
            get { return isOrderingColumnsReadOnly; }
            set
            {
                isOrderingColumnsReadOnly = value;
                RaisePropertyChanged(IsOrderingColumnsReadOnlyProperty);
            }
        }

        /// <summary>
        /// Filtrowanie dla poszczególnych firm jest to tylko objekt UserControl lub null
        /// </summary>
        public virtual UIElement PlantAdditionalFilteringControl
        {
            get { return plantAdditionalFilteringControl; }
            set
            {
                if (value == plantAdditionalFilteringControl)
                    return;

                plantAdditionalFilteringControl = value;
                RaisePropertyChanged(PlantAdditionalFilteringControlProperty);
            }
        }

        /// <summary>
        /// Each get returns a new command instance.
        /// </summary>
        public ICommand NewStockDocumentCommand
        {
            get { return new ActionCommand(AddStockDocument); }
        }

        public ICommand ShowStockDocumentsCommand
        {
            get { return new ActionCommand(ShowStockDocuments); }
        }

        public ICommand CreateOrderSummaryCommand
        {
            get { return new ActionCommand(CreateOrderSummary); }
        }

        public ICommand ChcekCorrectnessCommand
        {
            get { return new ActionCommand(() => ((StockList)CurrentList).CheckCorrectness()); }
        }

        public ICommand ShowHistoryCommand
        {
            get { return new ActionCommand(ShowHistory); }
        }

        /// <summary>
        /// Wyświetlenie okna do przeglądania dokumentów typu magazyn
        /// </summary>
        public void ShowStockDocuments()
        {
            DocumentsBrowserView documentsBrowserView = createStockDocumentsBrowserView.Invoke();
            documentsBrowserView.SetControlUsed(createStockDocumentsControl.Invoke());
            documentsBrowserView.Show();
        }

        /// <summary>
        /// Wyświetlenie okna do dodawania dokumentu magazynowego
        /// </summary>
        public void AddStockDocument()
        {
            DocumentEditorView stockDocumentsBrowserView =
                documentEditorFactory.GetViewForDocument(
                    DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsReceived));

            stockDocumentsBrowserView.Show();
        }

        /// <summary>
        /// Wyświetlenie okna z właściwościami zapisywanego zamówienia i ewentualnie zapisanie zamównienia dostawcy
        /// </summary>
        private void CreateOrderSummary()
        {
            var orderSummaryInput = createOrderSummaryPropertiesView();
            // The dialog is modal; the summary is built only after the user confirmed saving in
            // it.
            orderSummaryInput.ShowDialog();

            var viewModel = (OrderSummaryPropertiesViewModel)orderSummaryInput.DataContext;
            if (!viewModel.SaveConfirmed)
                return;

            orderSummaryGenerator.GenerateSummary(CurrentList.Items, viewModel);
        }

        /// <summary>
        /// Wyświetlenie okna z historią wykonanych zmian na magazynie
        /// </summary>
        private void ShowHistory()
        {
            // History needs a selected stock row; without one only a message is shown.
            if (SelectedEntity == null)
            {
                InteractionHelper.ShowInformationMessage("Zaznacz element dla którego wyświetlić historię.");
                return;
            }

            var historyView = createPositionHistoryView();
            historyView.SetStockConstraint(SelectedEntity);
            historyView.Show();
        }

        #endregion
    }
}
