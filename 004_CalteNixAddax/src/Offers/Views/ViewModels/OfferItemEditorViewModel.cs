/*
 * View model behind the offer item editor. It starts with a new inactive item and fills the size
 * and container lists from IOfferItemService. The user picks the product through a chooser dialog,
 * and the item is saved through the service only after a check that a product is set. The price
 * input mode follows the application-wide UseGrossValues setting.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;
using System;

namespace CalteNix.Addax.Offers.Views.ViewModels
{
    public class OfferItemEditorViewModel : EntityViewModel<OfferItem>
    {
        private IList<string> sizes;
        private IList<string> containers;
        private readonly IOfferItemService offerItemService;
        private Func<ChooserView> createChooser;
        private CalteNix.Addax.Products.Entities.ProductList productList;

        public OfferItemEditorViewModel(IOfferItemService offerItemService, IProductService productService, Func<ChooserView> createChooser, CalteNix.Addax.Products.Entities.ProductList productList)
        {
            this.offerItemService = offerItemService;
            this.createChooser = createChooser;
            this.productList = productList;
            // Sizes and containers are loaded once, when the view model is built; their setters
            // raise change notification for the bound lists.
            Sizes = offerItemService.GetSizes();
            Containers = offerItemService.GetContainers();
            // Default entity for adding; when editing, the offers list replaces it through
            // SetEntityForEdit.
            CurrentEntity = new OfferItem { ActivityStatus = OfferActiveTypes.Inactive, ActiveStatus = 1 };
        }

        public const string SizesProperty = "Sizes";
        public const string ContainersProperty = "Containers";
        public const string OfferItemProperty = "OfferItem";

        public ICommand ChoosePlantCommand
        {
            get
            {
           
            // A new command is built on every read; the chooser is modal, so the selection is read
            // only after it closes.
            return new ActionCommand(() =>
                {
                    var chooser = createChooser();
                    chooser.SetSelectionList(productList.Items, false);
                     chooser.ShowDialog();
                    IList<Product> _plantList = ((ChooserViewModel) chooser.DataContext).SelectedProducts;
                    // If nothing was chosen the entity is left unchanged; otherwise only the first
                    // selected product is used, its Code and FiscalName are copied onto the offer
                    // item, and then the editor window's price handlers are called directly.
                    if (_plantList.Count > 0)
                    {
                        CurrentEntity.Product = _plantList.First();
                        CurrentEntity.OfferCode = CurrentEntity.Product.Code;
                        CurrentEntity.FiscalName = CurrentEntity.Product.FiscalName;
                        RaisePropertyChanged(OfferItemProperty);
                        ((OfferItemEditorView) DisplayingWindow).RetailPriceChanged(this,null);
                        ((OfferItemEditorView)DisplayingWindow).BulkPriceChanged(this, null);

                    }
                

                });
            }
        }

        /// <summary>
        /// Returns false without saving when verification fails, and true after SaveOfferItem
        /// returns.
        /// </summary>
        public override bool SaveCommandAction()
        {
            if (!VerifyOfferItem())
                return false;

            offerItemService.SaveOfferItem(CurrentEntity);
            return true;
        }

        /// <summary>
        /// The only rule checked is that a product is set; a warning is shown when it is not.
        /// </summary>
        bool VerifyOfferItem()
        {
            if (CurrentEntity.Product == null)
            {
                InteractionHelper.ShowWarningMessage(
                    "Pozycja oferty musi posiadać wybrany produkt, którego dotyczy. Proszę wybrać jeden z zapisanych produktów.");
                return false;
            }
            return true;
        }

        public IList<string> Sizes
        {
            get { return sizes; }
            set
            {
                sizes = value;
                RaisePropertyChanged(SizesProperty);
            }
        }

        public IList<string> Containers
        {
            get { return containers; }
            set
            {
                containers = value;
                RaisePropertyChanged(ContainersProperty);
            }
        }

        public LocalizedEnumSource<OfferActiveTypes> OfferActiveItems
        {
            // A new source is built on each read, from the application's LanguageManager resource.
            get { return new LocalizedEnumSource<OfferActiveTypes>(Application.Current.Resources["LanguageManager"] as LanguageManager, false); }
        }
        
        public bool EnableGrossInput
        {
            get { return ApplicationContext.UseGrossValues; }
        }
    }
}
