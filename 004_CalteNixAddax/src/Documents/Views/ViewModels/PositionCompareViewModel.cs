/*
 * Lets the user tick positions and add them to purchase orders, one per receiving contractor.
 * AddToOrdersCommandAction walks the checked positions and, for each contractor, reuses an order
 * already gathered in this run, then an open order the purchase service finds, and otherwise
 * creates a new purchase order. Each position is unticked and copied into its order by
 * AddPositionToOrder. All gathered orders are saved only after the walk, and each is announced as
 * added or edited depending on whether this run created it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class PositionCompareViewModel : EntityViewModel<Document>
    {
        private IList<DocumentPosition> positions;
        private IPurchaseService purchaseService;

        public PositionCompareViewModel(IPaymentService paymentService, IStockService stockService,
            IPurchaseService purchaseService, Func<PrintOptionsView> createPrintOptionsView) 
        {
            // Positions starts as an empty observable collection, so the command can run before
            // any positions are set.
            Positions = new ObservableCollection<DocumentPosition>();
            this.purchaseService = purchaseService;
        }

        public const string PositionsProperty = "Positions";
        public virtual IList<DocumentPosition> Positions
        {
            get { return positions; }
            set
            {
                positions = value;
                RaisePropertyChanged(PositionsProperty);
            }
        }

        public LocalizedEnumSource<MeasureUnitTypes> MeasureUnits
        {
            get
            {
                return new LocalizedEnumSource<MeasureUnitTypes>(Application.Current.Resources["LanguageManager"] as LanguageManager);
            }
        }

        public ICommand AddToOrdersCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(AddToOrdersCommandAction); }
        }

        private void AddToOrdersCommandAction()
        {
            var createdOrders = new List<Document>();
            var ordersForContractor = new List<Document>();
            var newlyCreatedOrders = new List<Document>();

            //we need to iterate only over checked positions
            foreach (DocumentPosition documentPosition in Positions.Where(pos => pos.IsChecked))
            {
                //first we check if there is one already created in this edit group
                Document order = null;
                // Each contractor enters ordersForContractor at most once, because a match here
                // skips both additions below, so SingleOrDefault finds zero or one order.
                // Contractors are compared with ==.
                Document orderFound = ordersForContractor.SingleOrDefault(doc => doc.ReceiverContractor == documentPosition.Document.ReceiverContractor);
                if (orderFound != null)
                {
                    order = orderFound;
                    AddPositionToOrder(documentPosition, order);
                    documentPosition.IsChecked = false;
                    continue;
                }

                //second we check if there is one already in database
                orderFound = purchaseService.GetOpenOrderForContractor(
                    documentPosition.Document.ReceiverContractor);

                //we unmark position as checked
                documentPosition.IsChecked = false;

                //if there is one we add to it
                if (orderFound != null)
                {
                    // An open order from the database is added to this run's list so that later
                    // positions for the same contractor reuse it and it is saved once at the end.
                    order = orderFound;
                    AddPositionToOrder(documentPosition, order);
                    ordersForContractor.Add(order);
                    continue;
                }
                
                //otherwise we create new one
                order = purchaseService.CreateNew();
                order.ReceiverContractor = documentPosition.Document.ReceiverContractor;
                // New orders are typed as purchase orders with subtype 1 and take the contractor
                // of the position's source document.
                order.DocumentType = (int) DocumentTypes.PurchaseOrder;
                order.DocumentSubtype = 1;
                AddPositionToOrder(documentPosition, order);
                //and mark as new
                ordersForContractor.Add(order);
                // Only orders created in this run go here; the save loop uses this list to choose
                // between add and edit notifications.
                newlyCreatedOrders.Add(order);
            }
            // Orders are saved and announced only after every checked position has been placed,
            // once per contractor.
            foreach (Document orderToSave in ordersForContractor)
            {
                purchaseService.Save(orderToSave);
                if (newlyCreatedOrders.Contains(orderToSave))
                    UpdatesNotifier.PublishAdd(orderToSave);
                else
                {
                    UpdatesNotifier.PublishEdit(orderToSave);
                }
            }
        }

        private void AddPositionToOrder(DocumentPosition documentPosition, Document orderForPosition)
        {
            var newPosition = new DocumentPosition();
            newPosition.CopyValuesFrom(documentPosition);
            // The copy has its stock change factor set to 0 and is attached to the target order,
            // so the original position keeps its own document.
            newPosition.StockChangeFactor = 0;
            newPosition.Document = orderForPosition;
            orderForPosition.Positions.Add(newPosition);
            // A status window is shown for every position added, not once per command.
            InteractionHelper.ShowStatusWindow("Dodano do zamówień", DisplayingWindow,3);
        }
    }
}
