/*
 * Shows registry items, each linking a stock to one document position, and keeps the list in step
 * with additions. The constructor subscribes to add notifications and keeps the returned token,
 * and UnsubscribeForUpdates must be called to drop that subscription. InsertIntoItems appends each
 * new item on the UI thread unless it is already listed. Adding walks the user through three
 * chooser dialogs (stock, document, position), then saves the item and publishes it. Deleting asks
 * for confirmation, then removes the item through the service and from the view's source list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using CalteNix.Addax.Controls;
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
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Plus.Stocks.Views.ViewModels
{
    public class RegistryControlViewModel : AdvancedUserControlViewModel<RegistryItem>
    {
        public const string IsStockReadOnlyProperty = "IsStockReadOnly";
        public const string IsOrderingColumnsReadOnlyProperty = "IsOrderingColumnsReadOnly";
        public const string CategoryFilteringControlProperty = "CategoryFilteringControl";
        public const string PlantAdditionalFilteringControlProperty = "PlantAdditionalFilteringControl";

        public RegistryControlViewModel(ExportHelper exportHelper, IRegistryItemService registryItemService, Func<PositionHistoryView> createPositionHistoryView,
            Func<CalteNix.Addax.Views.ChooserView> getNewStockChooser, StockList stockList) :
            base(exportHelper)
        {
            this.registryItemService = registryItemService;
            this.createPositionHistoryView = createPositionHistoryView;
            this.getNewStockChooser = getNewStockChooser;
            this.stockList = stockList;
            SubscribeForUpdates();
        }

        public override string ControlName
        {
            get { return "RegistryTable"; }
        }

        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            RegistryItem item = (RegistryItem)e.Item;
            // The search term is matched against the stock's text followed directly by the
            // position's text. On no match the method returns without accepting the item.
            if (!ContainsSearchTerm(e, item.Stock.ToString() + item.DocumentPosition.ToString())) return;
            e.Accepted = true;
        }

        protected IRegistryItemService registryItemService;

        /// <summary>
        /// Token returned by UpdatesNotifier.OnAddNew; UnsubscribeForUpdates passes it back to
        /// remove this view model's handler.
        /// </summary>
        protected string subscribeToken;

        protected Func<PositionHistoryView> createPositionHistoryView;

        protected Func<CalteNix.Addax.Views.ChooserView> getNewStockChooser;
       

        protected StockList stockList;

        public ActionCommand DeleteRegistryItemButtonCommand
        {
            get
            {
                return new ActionCommand(DeleteRegistryItem);
            }
        }

        public ICommand ShowSoldPositionsCommand
        {
            get
            {
                return new ActionCommand(ShowStockDocuments);
            }
        }

        public ICommand AddNewRegistryItemCommand
        {
            get
            {
                return new ActionCommand(AddNewRegistryItem);
            }
        }

        public void AddNewRegistryItem()
        {
            CalteNix.Addax.Views.ChooserView stockToChoose = getNewStockChooser();
            stockToChoose.SetSelectionList(stockList.Items, false);
            stockToChoose.ShowDialog();
            // Each step ends the whole operation when nothing was selected, and only the first
            // selected entry is used. Each step gets a new chooser view from the same factory.
            if (((ChooserViewModel)stockToChoose.DataContext).SelectedStocks.Count < 1) return;

            Stock choosenStock = ((ChooserViewModel)stockToChoose.DataContext).SelectedStocks[0];

            CalteNix.Addax.Views.ChooserView docToChoose = getNewStockChooser();
            docToChoose.SetSelectionList(registryItemService.GetDocumentsForNewItem(), false);
            docToChoose.ShowDialog();
            if (((ChooserViewModel)docToChoose.DataContext).SelectedDocuments.Count < 1) return;

            CalteNix.Addax.Views.ChooserView positionChooser = getNewStockChooser();
            // The positions offered are those of the first selected document.
            positionChooser.SetSelectionList(((ChooserViewModel)docToChoose.DataContext).SelectedDocuments[0].Positions, false);
            positionChooser.ShowDialog();
            if (((ChooserViewModel)positionChooser.DataContext).SelectedDocumentPositions.Count < 1) return;

            RegistryItem newEntity = new RegistryItem();
            newEntity.Stock = choosenStock;
            newEntity.DocumentPosition = ((ChooserViewModel)positionChooser.DataContext).SelectedDocumentPositions[0];
            registryItemService.SaveRegistryItem(newEntity);
            // Published only after SaveRegistryItem returns, so subscribers to added registry
            // items, this view model's InsertIntoItems among them, receive an item that is already
            // saved.
            UpdatesNotifier.PublishAdd<RegistryItem>(newEntity, true);
        }

        public void ShowStockDocuments()
        {
            // Without a selection, only a message is shown. Otherwise the history view is limited
            // to the selected item's stock before it is shown.
            if(this.SelectedEntity == null)
            {
                InteractionHelper.ShowInformationMessage("Aby wyświetlić pozycje zaznacz którego elementu mają dotyczyć.");
                return;
            }
            PositionHistoryView documentsBrowserView = createPositionHistoryView();
            documentsBrowserView.SetStockConstraint(this.SelectedEntity.Stock);
            documentsBrowserView.Show();
        }

        protected void SubscribeForUpdates()
        {
            this.subscribeToken = UpdatesNotifier.OnAddNew<RegistryItem>(InsertIntoItems);
        }

        public void UnsubscribeForUpdates()
        {
            UpdatesNotifier.RemoveSubscription<RegistryItem>(subscribeToken);
        }

        public void InsertIntoItems(RegistryItem newItem, bool wholeList)
        {
            // Invoke runs the delegate synchronously on the UI thread, where the bound source
            // collection must be changed. The Contains check skips an item already in the list,
            // for example one announced twice.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate()
            {
                IList<RegistryItem> currentList = (IList<RegistryItem>)this.CurrentView.Source;
                if (currentList.Contains(newItem)) return;
                currentList.Add(newItem);
            }));
        }

        private void DeleteRegistryItem()
        {
            if (SelectedEntity == null) return;
            if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz usunąć tę pozycję rejestru?", InteractionHelper.ConfirmationType.DeleteRecord))
                return;
            RegistryItem itemToDelete = SelectedEntity;
            registryItemService.DeleteRegistryItem(itemToDelete);
            ((IList<RegistryItem>)CurrentView.Source).Remove(itemToDelete);
            CurrentView.View.Refresh();
        }
    }
}
