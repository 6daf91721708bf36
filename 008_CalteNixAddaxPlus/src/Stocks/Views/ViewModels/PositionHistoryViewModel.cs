/*
 * Lists the document positions recorded for one stock item and filters them in the view.
 * SetStockConstraint must run first: it remembers the stock, loads its positions from the stock
 * service into CurrentList, and hands the resulting view to the plant-type and category filters.
 * ViewFilter then hides positions that don't change quantity when that option is on. It rejects
 * every position when the stock's offer item fails either filter, because those checks look at the
 * stock, not the position. Commands open a stock documents browser or a goods-received document
 * editor through injected factories.
 */
using System;
using System.Windows.Data;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.Stocks.Entities;
using CalteNix.Addax.Service;
using System.Windows;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Plus.StockDocuments.Views;

namespace CalteNix.Addax.Plus.Stocks.Views.ViewModels
{
       public class PositionHistoryViewModel : AdvancedUserControlViewModel<DocumentPosition>
    {
           public const string IsStockReadOnlyProperty = "IsStockReadOnly";
                      public const string IsOrderingColumnsReadOnlyProperty = "IsOrderingColumnsReadOnly";
           private bool isStockReadOnly = true;
        private bool isOrderingColumnsReadOnly = true;

        public PositionHistoryViewModel(ExportHelper exportHelper, IStockService stockService, StockList stockList, PlantAdditionalFilter plantAdditionalFilter,
            DocumentEditorFactory documentEditorFactory, OrderSummaryGenerator orderSummaryGenerator, 
            CategoriesFilterControl categoriesFilterControl,Func<DocumentsBrowserView> createStockDocumentsBrowserView,
            Func<StockDocumentsControl> createStockDocumentsControl, Func<OrderSummaryPropertiesView> createOrderSummaryPropertiesView,
            IStockDocumentsService stockDocumentsService) :

            base(exportHelper)
        {
            this.stockService = stockService;
            this.categoriesFilter = categoriesFilterControl;
            this.createOrderSummaryPropertiesView = createOrderSummaryPropertiesView;
            this.createStockDocumentsControl = createStockDocumentsControl;
            this.documentEditorFactory = documentEditorFactory;
            this.createStockDocumentsBrowserView = createStockDocumentsBrowserView;
            this.stockDocumentsService = stockDocumentsService;
            this.orderSummaryGenerator = orderSummaryGenerator;
            CategoryFilteringControl = categoriesFilterControl.FilterControl;      
               IsStockReadOnly = true;
            // The category filter is always wired in. The plant filter and its control are set
            // only when that module is present, so both stay null otherwise.
            if (plantAdditionalFilter.ModulePresent)
            {
                PlantAdditionalFilteringControl = plantAdditionalFilter.FilterControl;
                this.additionalFilter = plantAdditionalFilter;
            }
        }

        protected PlantAdditionalFilter additionalFilter;

        protected DocumentEditorFactory documentEditorFactory;

        protected Func<DocumentsBrowserView> createStockDocumentsBrowserView;

        protected Func<StockDocumentsControl> createStockDocumentsControl;


        protected Func<OrderSummaryPropertiesView> createOrderSummaryPropertiesView;
        /// <summary>
        /// Each call replaces the list with a new one, so the filters must be handed the new
        /// CurrentView again, as done below.
        /// </summary>
        internal void SetStockConstraint(Stock usedStockElement)
        {
            this.usedStock = usedStockElement;
            this.CurrentList = new EntityList<DocumentPosition>()
            {
                Items = new System.Collections.ObjectModel.ObservableCollection<DocumentPosition>(stockService.GetPositionsForStock(usedStockElement))
            };
            // The filters refresh the view made for this list, so they get it only once it exists.
            if (additionalFilter != null)
                additionalFilter.UsedView = CurrentView;
            this.categoriesFilter.UsedView = this.CurrentView;
        }

        // Every listed position is of this stock; its offer item is the one loaded with its product.
        private Stock usedStock;

        public override string ControlName
        {
            get { return "StockHistoryTable"; }
        }


        /// <summary>
        /// With the quantity-change option on, positions whose StockChangeFactor is 0 are hidden;
        /// the rest pass only if the stock's offer item passes the plant-type and category filters
        /// and their text matches the search term.
        /// </summary>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            DocumentPosition item = (DocumentPosition)e.Item;
            // With the option on, a position whose StockChangeFactor is 0 is rejected before the
            // other filters run. One example is a position built by CreateStocktakingPosition.
            if (OnlyPositionsThatChangeQuantity)
            {
                if (item != null && item.StockChangeFactor == 0)
                {
                    e.Accepted = false;
                    return;
                }
            }
            // PlantAdditionalFilteringControl is non-null only when the plant module was present,
            // which is also the only case in which additionalFilter is set, so this null check
            // guards both. The offer item comes from usedStock, so usedStock must be set by
            // SetStockConstraint before the view filters.
            if ((PlantAdditionalFilteringControl != null && !additionalFilter.AdditionalFilterAction(PlantAdditionalFilteringControl, usedStock.OfferItem))
                || !categoriesFilter.AdditionalFilterAction(CategoryFilteringControl, usedStock.OfferItem))
            {
                e.Accepted = false;
                return;
            }
            // On no match the method returns without setting e.Accepted itself, leaving whatever
            // ContainsSearchTerm set.
            if (!ContainsSearchTerm(e, item.ToString())) return;
            e.Accepted = true;
        }

        protected IStockService stockService;

        protected IStockDocumentsService stockDocumentsService;

        public const string CategoryFilteringControlProperty = "CategoryFilteringControl";
        public virtual System.Windows.UIElement CategoryFilteringControl
        {
            get
            {
                return categoryFilteringControl;
            }
            set
            {
                categoryFilteringControl = value;
                RaisePropertyChanged(CategoryFilteringControlProperty);
            }
        }

        /// <summary>
        /// Builds a stocktaking position: the counted quantity becomes both Quantity and
        /// StockAfter, and the prices are the given purchase prices. StockChangeFactor 0 means the
        /// quantity-change option hides it. It returns the next number, so calls can be chained:
        /// called with 4, it passes 4 to CreateDocumentPosition and returns 5.
        /// </summary>
        private static int CreateStocktakingPosition(Stock stockItem, Document stocktakingDocument, int stocktakingPosition, decimal quantity, decimal netPurchasePrice, decimal grossPurchasePrice)
        {
            DocumentPosition position = CalteNix.Addax.Plus.Stocks.Database.AdditionalDocumentActionStock.CreateDocumentPosition(stockItem, stocktakingDocument, stocktakingPosition);
            position.StockAfter = quantity;
            position.StockChangeFactor = 0;
            position.Quantity = quantity;
            position.PurchasePrice = netPurchasePrice;
            position.PurchaseGrossPrice = grossPurchasePrice;
            stocktakingPosition++;
            stocktakingDocument.Positions.Add(position);
            return stocktakingPosition;
        }

                private OrderSummaryGenerator orderSummaryGenerator;
                private System.Windows.UIElement plantAdditionalFilteringControl;
        private System.Windows.UIElement categoryFilteringControl;
        private CategoriesFilterControl categoriesFilter;

        public bool IsStockReadOnly
        {
            get
            {
                return isStockReadOnly;
            }
            set
            {
                isStockReadOnly = value;
                RaisePropertyChanged(IsStockReadOnlyProperty);
            }
        }

               private bool onlyPositionsThatChangeQuantity;

        public bool OnlyPositionsThatChangeQuantity
        {
            get
            {
                return onlyPositionsThatChangeQuantity;
            }
            set
            {
                // Executes SearchCommand before raising the notification, so the view is searched
                // again with the new setting as soon as it changes.
                onlyPositionsThatChangeQuantity = value;
                this.SearchCommand.Execute("");
                RaisePropertyChanged(OnlyPositionsThatChangeQuantityProperty);
            }
        }

        public bool IsOrderingColumnsReadOnly
        {
            get
            {
                return isOrderingColumnsReadOnly;
            }
            set
            {
                isOrderingColumnsReadOnly = value;
                RaisePropertyChanged(IsOrderingColumnsReadOnlyProperty);
            }
        }
                   public const string OnlyPositionsThatChangeQuantityProperty = "OnlyPositionsThatChangeQuantity";
        public const string PlantAdditionalFilteringControlProperty = "PlantAdditionalFilteringControl";
        public virtual System.Windows.UIElement PlantAdditionalFilteringControl
        {
            get
            {
                return this.plantAdditionalFilteringControl;
            }
            set
            {
                // Assigning the same control again does nothing and raises no notification.
                if (value == this.plantAdditionalFilteringControl)
                {
                    return;
                }
                this.plantAdditionalFilteringControl = value;
                RaisePropertyChanged("PlantAdditionalFilteringControl");
            }
        }

        public ICommand NewStockDocumentCommand
        {
            get
            {
                // Each read creates a new ActionCommand, so a binding receives a fresh instance on
                // every access.
                return new ActionCommand(AddStockDocument);
            }
        }

        public ICommand ShowStockDocumentsCommand
        {
            get
            {
                return new ActionCommand(ShowStockDocuments);
            }
        }



        public void ShowStockDocuments()
        {
            DocumentsBrowserView docView = createStockDocumentsBrowserView();
            // The browser is given a freshly created stock documents control before it is shown.
            docView.SetControlUsed(createStockDocumentsControl());
            docView.Show();

        }

        public void AddStockDocument()
        {
            // The editor is requested for the counter number of the goods-received document type.
            DocumentEditorView editor = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(Enumerations.DocumentTypes.GoodsReceived));
            editor.Show();
        }
    }
}
