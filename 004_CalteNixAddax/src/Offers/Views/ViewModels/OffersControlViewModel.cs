/*
 * Drives the offers table. It wraps the OfferItemList in a CollectionViewSource whose filter
 * combines three status checkboxes, an optional plant filter module, the category filter and the
 * search term. Whenever the list replaces its Items, a new view is built and handed to both
 * filters. The grid starts read-only, and SaveAllOfferItems leaves edit mode either by saving
 * every item in the background or by reloading from the database. Add, edit, copy and delete
 * commands go through IOfferItemService and publish changes through UpdatesNotifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Autofac;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.AddaxServerApplication;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Products.Entities;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Services;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Offers.Views.ViewModels
{
    public class OffersControlViewModel : AdvancedUserControlViewModel<OfferItem>
    {
        public const string IsOfferReadOnlyProperty = "IsOfferReadOnly";
        public const string PlantAdditionalFilteringControlProperty = "PlantAdditionalFilteringControl";
        public const string CategoryFilteringControlProperty = "CategoryFilteringControl";

        private UIElement plantAdditionalFilteringControl;
        private bool showActiveOfferItem;
        private bool showInactiveOfferItem;
        private bool showUnknownOfferItem;
        private readonly IOfferItemService offerItemService;
        private readonly Func<OfferItemEditorView> createOfferItemEditor;
        private PlantAdditionalFilter additionalFilter;
        private AdditionalOfferItemAction additionalOfferItemAction;
        private Func<ChooserView> createChooserView;
        private UIElement categoryFilteringControl;
        private CategoriesFilterControl categoriesFilter;
        /// <summary>
        /// Starts true, so price cells are not editable until edit mode is entered;
        /// SaveAllOfferItems flips it back.
        /// </summary>
        private bool isOfferReadOnly = true;

        public OffersControlViewModel(ExportHelper exportHelper, IOfferItemService offerItemService,
            OfferItemList offerItemList, Func<OfferItemEditorView> createOfferItemEditor,
            PlantAdditionalFilter  plantAdditionalFilter, AdditionalOfferItemAction additionalOfferItemAction,
            CategoriesFilterControl categoriesFilterControl,Func<ChooserView> createChooserView)
            : base(exportHelper)
        {
            this.offerItemService = offerItemService;
            this.createChooserView = createChooserView;
            categoriesFilter = categoriesFilterControl;
            CategoryFilteringControl = categoriesFilterControl.FilterControl;
            IsOfferReadOnly = true;
            CurrentList = offerItemList;
            // Only a change of the Items property rebuilds the view; the filters are re-pointed at
            // the new view, or they would keep filtering the old one.
            CurrentList.PropertyChanged += delegate(object s, PropertyChangedEventArgs arg)
                {
                    if (arg.PropertyName == "Items")
                    {
                        RaisePropertyChanged(CurrentListProperty);
                        CurrentView = new CollectionViewSource { Source = CurrentList.Items };
                        // additionalFilter stays null when the plant module is absent, so that
                        // filter is skipped.
                        if (additionalFilter != null)
                            additionalFilter.UsedView = CurrentView;
                        categoriesFilter.UsedView = CurrentView;
                    }

                };

            // All three statuses are shown at start; each setter also refreshes the view once one
            // exists.
            ShowActiveOfferItem = true;
            ShowInactiveOfferItem = true;
            ShowUnknownOfferItem = true;

            this.createOfferItemEditor = createOfferItemEditor;
            this.additionalOfferItemAction = additionalOfferItemAction;

            // The plant filter control is exposed only when its module is present; ViewFilter
            // checks PlantAdditionalFilteringControl for null to decide whether to consult that
            // filter.
            if (plantAdditionalFilter.ModulePresent)
            {
                PlantAdditionalFilteringControl = plantAdditionalFilter.FilterControl;
                additionalFilter = plantAdditionalFilter;
                // The plant and category filters get the view that exists now; a later Items
                // swap hands them the new one.
                additionalFilter.UsedView = CurrentView;
            }
            categoriesFilter.UsedView = CurrentView;
        }

        public override string ControlName
        {
            get { return "OfferTable"; }
        }

        /// <summary>
        /// Rejects an item at the first failing test, in this order: hidden status, plant filter,
        /// category filter; an item that passes all of them goes to ContainsSearchTerm with its
        /// ToString text. Example: with Unknown items hidden, an Unknown item is rejected before
        /// any filter module is asked.
        /// </summary>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            var offerItem = e.Item as OfferItem;

            if (!showActiveOfferItem)
                if (offerItem.ActivityStatus == OfferActiveTypes.Active)
                {
                    e.Accepted = false;
                    return;
                }

            if (!ShowInactiveOfferItem)
                if (offerItem.ActivityStatus == OfferActiveTypes.Inactive)
                {
                    e.Accepted = false;
                    return;
                }

            if (!ShowUnknownOfferItem)
                if (offerItem.ActivityStatus == OfferActiveTypes.Unknown)
                {
                    e.Accepted = false;
                    return;
                }

            if (PlantAdditionalFilteringControl != null)
            {
                if (!additionalFilter.AdditionalFilterAction(PlantAdditionalFilteringControl,offerItem))
                {
                    e.Accepted = false;
                    return;
                }
            }

            if(categoriesFilter.AdditionalFilterAction(CategoryFilteringControl,offerItem))
            {
                // Filter out based on search term.
                if (ContainsSearchTerm(e, offerItem.ToString()))
                    e.Accepted = true;
            }
            else
            {
                e.Accepted = false;
            }
        }

        /// <summary>
        /// With UseGrossValues on and the grid editable, gross input is on and net input off; while
        /// the grid is read-only both are off.
        /// </summary>
        public bool OfferGrossPriceInput
        {
            get { return ApplicationContext.UseGrossValues && !IsOfferReadOnly; }
        }

        public bool OfferNetPriceInput
        {
            get { return !ApplicationContext.UseGrossValues && !IsOfferReadOnly; }
        }

        public bool ShowActiveOfferItem
        {
            get { return showActiveOfferItem; }
            set
            {
                showActiveOfferItem = value;
                // The null check covers calls made before a view exists.
                if(CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowActiveOfferItem");
            }
        }

        public bool ShowInactiveOfferItem
        {
            get { return showInactiveOfferItem; }
            set
            {
                showInactiveOfferItem = value;
                if (CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowInactiveOfferItem");
            }
        }

        public bool ShowUnknownOfferItem
        {
            get { return showUnknownOfferItem; }
            set
            {
                showUnknownOfferItem = value;
                if (CurrentView != null)
                    CurrentView.View.SafeRefresh();
                RaisePropertyChanged("ShowUnknownOfferItem");
            }
        }

        /// <summary>
        /// Saves the view's whole source list, not only the rows the filter shows.
        /// </summary>
        internal void SaveAllOfferItems()
        {
            var listOfOffers = ((IList<OfferItem>)CurrentView.Source);
            // Yes leaves edit mode and saves in the background; No leaves edit mode and reloads
            // from the database, dropping the edits; any other answer leaves edit mode unchanged.
            MessageBoxResult result = InteractionHelper.ShowConfirmationDialog("Czy zapisać wprowadzone zmiany w ofercie?", InteractionHelper.ConfirmationType.Custom);
            if (result == MessageBoxResult.Yes)
            {
                IsOfferReadOnly = !IsOfferReadOnly;

                var backWorker = new BackgroundWorker { WorkerReportsProgress = true };

                // The service call runs on the worker thread; listOfOffers was captured before the
                // dialog.
                backWorker.DoWork += (s, a) => offerItemService.SaveBatchOfferItems(listOfOffers);

                backWorker.RunWorkerCompleted += (s, a) =>
                    {
                        // Handlers run in the order they were added; this one reports the update
                        // to the server only in server mode and after a successful save, using the
                        // first item's Id.
                        if (a.Error == null && ApplicationContext.InServerMode && CurrentList.Items.Count > 0)
                        {
                            ServiceCallHelper.UpdatePerformed(EntityTypes.OfferItem, CurrentList.Items[0].Id.GetValueOrDefault(), false, false, true);
                        }
                    };

                backWorker.RunWorkerCompleted += (send, conplArg) =>
                    {
                        InteractionHelper.HideProgressView();
                        if (conplArg.Error != null)
                        {
                            // On failure the grid returns to edit mode, so the edits can be saved
                            // again.
                            IsOfferReadOnly = !IsOfferReadOnly;
                            InteractionHelper.ShowErrorMessage("Nie udało się zapisać zmian: " + conplArg.Error.Message);
                            return;
                        }
                        InteractionHelper.ShowStatusWindow("Zapisano");
                    };

                // The progress view is shown before the worker starts and is hidden by the second
                // completion handler in every case.
                InteractionHelper.ShowProgressView();

                backWorker.RunWorkerAsync();
            }
            if(result == MessageBoxResult.No)
            {
                IsOfferReadOnly = !IsOfferReadOnly;
                ((OfferItemList)CurrentList).FetchOffersFromDb();
            }
        }

        /// <summary>
        /// Opens a new editor without blocking; its view model starts with a fresh inactive item.
        /// </summary>
        void AddOfferItem()
        {
            var editor = createOfferItemEditor();
            editor.Show();
        }

        /// <summary>
        /// Does nothing without a selection. The editor gets a copy freshly loaded by Id and is
        /// shown without blocking; BulkPrice and BulkGrossPrice from a second load are then written
        /// onto its current entity.
        /// </summary>
        void EditOfferItem()
        {
            if (SelectedEntity == null) return;
            var editor = createOfferItemEditor();
            ((OfferItemEditorViewModel)editor.DataContext).SetEntityForEdit(offerItemService.GetOfferItemById(SelectedEntity.Id.GetValueOrDefault()));
            editor.Show();
            var item =  offerItemService.GetOfferItemById(SelectedEntity.Id.GetValueOrDefault());
            ((OfferItemEditorViewModel)editor.DataContext).CurrentEntity.BulkPrice = item.BulkPrice;
            ((OfferItemEditorViewModel)editor.DataContext).CurrentEntity.BulkGrossPrice = item.BulkGrossPrice;
        }

        public ActionCommand ExportOfferCommand
        {
            get { return new ActionCommand(() =>
                {
                    // Writes one tab-separated line per visible row, in view order, with product
                    // name, container, size, retail price and bulk price, to a fixed file name
                    // relative to the current directory, replacing any earlier file.
                    using (TextWriter writer = new StreamWriter("wszystkie_oferta.txt"))
                    {
                        var offerlist = CurrentView.View.Cast<OfferItem>().ToList();
                        foreach (var offerItem in offerlist)
                        {
                            writer.WriteLine(offerItem.Product.ProductName + "\t" + offerItem.Container + "\t" + offerItem.Size
                                + "\t" + offerItem.RetailPrice + "\t" + offerItem.BulkPrice);
                        }
                    }
                }); }
        }

        /// <summary>
        /// Each command property returns a new ActionCommand on every read.
        /// </summary>
        public ActionCommand AddOfferItemButtonCommand
        {
            get { return new ActionCommand(AddOfferItem); }
        }

        public ActionCommand RemoveOfferButtonCommand
        {
            get { return new ActionCommand(RemoveOfferItem); }
        }

        public ActionCommand DeleteManyOfferItemsCommand
        {
            get { return new ActionCommand(RemoveManyOfferItems); }
        }

        public ActionCommand EditOfferItemCommand
        {
            get { return new ActionCommand(EditOfferItem); }
        }


        /// <summary>
        /// The setter also raises OfferNetPriceInput and OfferGrossPriceInput, since both are
        /// derived from this flag.
        /// </summary>
        public bool IsOfferReadOnly
        {
            get { return isOfferReadOnly; }
            set
            {
                isOfferReadOnly = value;
                RaisePropertyChanged(IsOfferReadOnlyProperty);
                RaisePropertyChanged("OfferNetPriceInput");
                RaisePropertyChanged("OfferGrossPriceInput");
            }
        }

        public virtual UIElement PlantAdditionalFilteringControl
        {
            get { return plantAdditionalFilteringControl; }
            set
            {
                // Assigning the same reference raises no change notification.
                if (value==plantAdditionalFilteringControl)
                    return;
                plantAdditionalFilteringControl = value;
                RaisePropertyChanged(PlantAdditionalFilteringControlProperty);
            }
        }

        public virtual UIElement CategoryFilteringControl
        {
            get { return categoryFilteringControl; }
            set
            {
                if (value == categoryFilteringControl)
                    return;
                categoryFilteringControl = value;
                RaisePropertyChanged(CategoryFilteringControlProperty);
            }
        }

        /// <summary>
        /// The copy takes the product, container, size, all four prices and the activity status
        /// from the selected row; it has no Id, so SaveOfferItem inserts it as a new item, after
        /// which it is published and the view refreshed.
        /// </summary>
        private void CopyOfferItem()
        {
            if (SelectedEntity != null)
            {
                var newOfferItem = new OfferItem()
                {
                    Product = SelectedEntity.Product,
                    Container = SelectedEntity.Container,
                    Size = SelectedEntity.Size,
                    RetailPrice = SelectedEntity.RetailPrice,
                    RetailGrossPrice = SelectedEntity.RetailGrossPrice,
                    BulkGrossPrice = SelectedEntity.BulkGrossPrice,
                    BulkPrice = SelectedEntity.BulkPrice,
                    ActivityStatus = SelectedEntity.ActivityStatus,
                    ActiveStatus = 1
                   
                };

                offerItemService.SaveOfferItem(newOfferItem);
                UpdatesNotifier.PublishAdd(newOfferItem, true);
                CurrentView.View.Refresh();
            }
        }

        public ActionCommand CopyOfferItemCommand
        {
            get { return new ActionCommand(CopyOfferItem); }
        }

        void RemoveOfferItem()
        {
            if (SelectedEntity == null) return;
            if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz usunąć tę pozycję oferty?",
                                                 InteractionHelper.ConfirmationType.Custom))
                return; // canceled
            // Addax+ provide opportunity to make additional checks for system's modules
            if (!additionalOfferItemAction.AdditionalDeleteWarningAction(SelectedEntity))
                return;

            OfferItem item = SelectedEntity;
            // The last offer item of a product is not deleted: it is reset to Unknown with a zero
            // retail price and empty container and size, then saved, so the product keeps one row.
            // Otherwise, e.g. with two items, the selected one is deleted and removed from the
            // view's source list.
            if (offerItemService.CountOfferItemsForPlant(item.Product) == 1)
            {
                item.ActivityStatus = OfferActiveTypes.Unknown;
                item.RetailPrice = 0m;
                item.Container = "";
                item.Size = "";
                offerItemService.SaveOfferItem(item);
            }
            else
            {
                offerItemService.DeleteOfferItem(item);
                ((IList<OfferItem>)CurrentView.Source).Remove(item);
            }

            // Refresh re-runs ViewFilter, so a reset item disappears if Unknown items are hidden.
            CurrentView.View.Refresh();
        }

        void RemoveManyOfferItems()
        {
            // Only the rows the current filter shows are offered in the chooser.
            var list = CurrentView.View.Cast<OfferItem>().ToList();
            var cv = createChooserView();
            cv.SetSelectionList(list,true);
            cv.ShowDialog();
            var vm = (ChooserViewModel)cv.DataContext;
            if (vm.SelectedOfferItems.Count > 0)
            {
                if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno usunąć " + vm.SelectedOfferItems.Count + " elementów oferty?",
                                                                InteractionHelper.ConfirmationType.Custom))
                    return; // canceled

                // The service may create placeholder items for products left without an active
                // item and publishes those itself; the deletions are published here.
                offerItemService.DeleteManyOfferItem(vm.SelectedOfferItems);

                foreach (var offerItem in vm.SelectedOfferItems)
                {
                    UpdatesNotifier.PublishDeleted(offerItem,true);
                }
            }
        }


        

    }
}
