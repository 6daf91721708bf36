/*
 * Backs the product list control. Its filtered view combines a category filter with the search
 * term, and its commands add, edit or delete a product or change many products at once. Deleting
 * removes the product together with its single companion offer item. The bulk path shows a chooser
 * over the visible products and then the editor in group-edit mode. The editor only collects new
 * values and Change* flags; this class copies the flagged fields onto each chosen product, saves
 * it and broadcasts the edit through UpdatesNotifier.
 */
using System.Windows.Data;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using Microsoft.Expression.Interactivity.Core;
using System.Windows.Input;
using System;
using CalteNix.Addax.Products.Entities;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;
using System.Linq;
using log4net;
using CalteNix.Addax.Controls;
using System.Collections.Generic;

using CalteNix.Addax.Contractors.Entities;
using System.Windows;

namespace CalteNix.Addax.Products.Views.ViewModels
{
    /// <summary>
    ///     ViewModel dla kontrolki z listą produktów.
    /// </summary>
    public class ProductControlViewModel : AdvancedUserControlViewModel<Product>
    {
        private IProductService productService;
        private Func<ProductEditorView> createProductEditor;
        private IOfferItemService offerItemService;
        private Func<ChooserView> createChooserView;
        private IDictionaryService dictionaryService;

        public const string CategoryFilteringControlProperty = "CategoryFilteringControl";
        private UIElement categoryFilteringControl;
        private CategoriesFilterControl categoriesFilter;
        public override string ControlName
        {
            get
            {
                return "ProductTable";
            }
        }
        
        /// <summary>
        ///     Konstruktor viewmodelu produktów.
        /// </summary>
        public ProductControlViewModel(ExportHelper exportHelper,
                                    IProductService productService,
                                    ProductList productList,
                                    Func<ProductEditorView> createProductEditor,
                                    IOfferItemService offerItemService,
                                    Func<ChooserView> createChooserView,
                                    CategoriesFilterControl categoriesFilterControl,
                                    IDictionaryService dictionaryService)
            : base(exportHelper)
        {
            this.categoriesFilter = categoriesFilterControl;
            this.CategoryFilteringControl = categoriesFilterControl.FilterControl;
            this.CurrentList = productList;
            this.productService = productService;
            this.dictionaryService = dictionaryService;
            this.createProductEditor = createProductEditor;
            this.offerItemService = offerItemService;
            this.createChooserView = createChooserView;
            // The category filter receives CurrentView as read at the end of construction, after
            // CurrentList has been assigned.
            this.categoriesFilter.UsedView = this.CurrentView;
        }

        /// <summary>
        /// Gets the edit product command.
        /// </summary>
        public ICommand EditProductCommand
        {
            get
            {
                // Each read of these command properties builds a new ActionCommand bound to the
                // matching method.
                return new ActionCommand(EditProduct);
            }
        }

        /// <summary>
        /// Gets the add product command.
        /// </summary>
        public ICommand AddProductCommand
        {
            get
            {
                return new ActionCommand(AddProduct);
            }
        }

        /// <summary>
        /// Gets the delete product command.
        /// </summary>
        public ICommand DeleteProductCommand
        {
            get
            {
                return new ActionCommand(DeleteProduct);
            }
        }

        /// <summary>
        /// Gets the command modifying many products at once.
        /// </summary>
        public ICommand ModifyManyProductsCommand
        {
            get
            {
                return new ActionCommand(ModifyManyProductsCommandAction);
            }
        }
        
        public virtual UIElement CategoryFilteringControl
        {
            get
            {
                return this.categoryFilteringControl;
            }
            set
            {
                // Change notification fires only when a different element is assigned.
                if (this.categoryFilteringControl != value)
                {
                    this.categoryFilteringControl = value;
                    RaisePropertyChanged(CategoryFilteringControlProperty);
                }
            }
        }

        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            // Items are cast straight to Product, and the category filter is checked first; a
            // rejection ends the method with Accepted set to false.
            var product = (Product)e.Item;
            // sprawdza, czy rekord spełnia ustalone kryteria, dopiero potom sieprawdza, czy zawiera poszukiwana frazę.
            if(!categoriesFilter.AdditionalFilterAction(CategoryFilteringControl, product))
            {
                e.Accepted = false;
                return;
            }
            
            // A match on the product's ToString text sets Accepted to true; without a match,
            // Accepted keeps its value from entry or whatever ContainsSearchTerm left.
            if(ContainsSearchTerm(e, product.ToString()))
                e.Accepted = true;
        }

        private void ModifyManyProductsCommandAction()
        {
            // Only products that currently pass the view's filter are offered, taken as a snapshot
            // list.
            var products = CurrentView.View.Cast<Product>().ToList();
            var chooserView = createChooserView();
            chooserView.SetSelectionList(products, true);
            chooserView.ShowDialog();
            // If the chooser closes with no product selected, nothing further happens.
            if(((ChooserViewModel)chooserView.DataContext).SelectedProducts.Count > 0)
            {
                var editorView = createProductEditor();
                ((ProductEditorViewModel)editorView.DataContext).InGroupEditMode = true;
                List<string> subcategories = new List<string>();
                foreach(Product p in ((ChooserViewModel)chooserView.DataContext).SelectedProducts)
                {
                    IList<CalteNix.Addax.Entities.DictionaryField> subs = dictionaryService.GetDictionary("SubCategoriesOf_" + p.Category);
                    foreach(CalteNix.Addax.Entities.DictionaryField dF in subs)
                    {
                        if(!subcategories.Contains(dF.ValueField))
                        {
                            subcategories.Add(dF.ValueField);
                        }
                    }
                }
                editorView.ShowDialog();
                // PerformGroupEdition becomes true only when the user confirms the editor's group
                // save, so closing the editor any other way ends here with no product touched.
                if(!((ProductEditorViewModel)editorView.DataContext).PerformGroupEdition)
                    return;
                var eVM = (ProductEditorViewModel)editorView.DataContext;
                foreach(Product product in ((ChooserViewModel)chooserView.DataContext).SelectedProducts)
                {
                    // Each flag copies one field from the editor's CurrentEntity. For example,
                    // with only ChangeVatRate set, every chosen product takes the editor's VAT
                    // rate and keeps all its other values.
                    if(eVM.ChangeCategory)
                    {
                        product.Category = eVM.CurrentEntity.Category;
                    }
                    if(eVM.ChangeSubcategory)
                    {
                        product.Subcategory = eVM.CurrentEntity.Subcategory;
                    }
                    if(eVM.ChangePkwiu)
                    {
                        product.PKWIU = eVM.CurrentEntity.PKWIU;
                    }
                    if (eVM.ChangeVatRate)
                    {
                        product.VatRate = eVM.CurrentEntity.VatRate;
                    }
                    if (eVM.ChangeSaleMeasureUnit)
                    {
                        product.SaleMeasureUnit = eVM.CurrentEntity.SaleMeasureUnit;
                    }
                    if (eVM.ChangeOrderMeasureUnit)
                    {
                        product.OrderMeasureUnit = eVM.CurrentEntity.OrderMeasureUnit;
                    }
                    if (eVM.ChangeSaleMuQuantityInOrderMu)
                    {
                        product.SaleMuQuantityInOrderMu = eVM.CurrentEntity.SaleMuQuantityInOrderMu;
                    }
                    if(eVM.ChangeSupplier)
                    {
                        product.Supplier = eVM.CurrentEntity.Supplier;
                    }
                    // Products are saved one service call at a time, each followed by its own edit
                    // notification.
                    productService.SaveProduct(product);
                    UpdatesNotifier.PublishEdit(product, true);
                }
            }

        }

        private void DeleteProduct()
        {
            if(SelectedEntity == null)
                return;
            // A product can be deleted only when exactly one offer item references it and that
            // item is marked Deleted, which matches the hidden item the editor creates for each
            // new product. With zero items, two items, or one item in another state, the warning
            // is shown instead.
            IList<OfferItem> check = offerItemService.GetOfferItemByProduct(SelectedEntity);
            if(check.Count != 1 || check.Single().ActivityStatus != OfferActiveTypes.Deleted)
            {
                InteractionHelper.ShowWarningMessage("Aby usunąć produkt należy usunąć najpierw wszystkie pozycje oferty z danym produktem.");
                return;
            }
                

            if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz usunąć wybrany produkt? Utraconych danych nie będzie można odzyskać.", InteractionHelper.ConfirmationType.Custom))
                return;

            try
            {
                // The offer item is deleted before the product, and both deletions are published
                // before the selection is cleared.
                offerItemService.DeleteOfferItem(check.Single());
                productService.DeleteProduct(SelectedEntity.Id.GetValueOrDefault());
                UpdatesNotifier.PublishDeleted(check.Single(), true);
                UpdatesNotifier.PublishDeleted(SelectedEntity, true);
                SelectedEntity = null;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported to the user, and the refresh below still
                // runs.
                Log.Error("Przy usuwaniu rośliny:", ex);
                InteractionHelper.ShowErrorMessage("Nie udało się poprawnie usunąć produktu. Akcja może wymagać powtórzenia.");
            }

            // The refresh runs after both success and failure.
            CurrentView.View.SafeRefresh();
        }

        public void EditProduct()
        {
            if (SelectedEntity == null)
                return;

            // The editor receives the product fetched from the service by Id rather than the
            // selected instance itself; a null Id becomes 0 through GetValueOrDefault.
            var view = createProductEditor();
            ((ProductEditorViewModel)view.DataContext).SetEntityForEdit(productService.GetProductById(SelectedEntity.Id.GetValueOrDefault()));
            // Show is non-modal, so this method returns while the editor is still open.
            view.Show();
        }

        public void AddProduct()
        {
            // In the demo version, adding is refused only once the list already holds more than 50
            // items: with 51 items the message appears, with 50 the editor still opens.
            if (Users.ApplicationContext.IsDemoVersion)
                if(CurrentList.Items.Count > 50)
                    {
                        InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 produktów.");
                        return;
                    }
            var view = createProductEditor();
            view.Show();
        }

        /// <summary>
        /// Logger used by the error path in DeleteProduct.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProductControlViewModel));
    }
}
