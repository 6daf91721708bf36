/*
 * View model for the product editor, used in two modes. In single-product mode, SaveCommandAction
 * checks that the name and code are present and unique, then saves the product. For a newly
 * created product it also saves a companion offer item marked Deleted. In group-edit mode the form
 * only records which fields to change through the Change* flags; on confirmation it sets
 * PerformGroupEdition and closes, and the list view model copies the flagged fields onto each
 * chosen product. Category choices come from the ProductCategory dictionary, and subcategory
 * choices from the "SubCategoriesOf_" dictionary of the selected category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Runtime.CompilerServices;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Tools;
using System.Text;
using CalteNix.Addax.Contractors.Entities;
using System.Linq;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Products.Views.ViewModels
{
    /// <summary>
    ///     View model for ProductEditorView.
    /// </summary>
    public class ProductEditorViewModel : EntityViewModel<Product>
    {
        /// <summary>
        /// Contractors offered by ChooseSupplier, filled from the injected client list.
        /// </summary>
        private IList<CalteNix.Addax.Entities.Contractor> clientsList;
        /// <summary>
        /// Names passed to RaisePropertyChanged by the matching properties below.
        /// </summary>
        public const string InGroupEditModeProperty = "InGroupEditMode";
        public const string ChangeSaleMuQuantityInOrderMuProperty = "ChangeSaleMuQuantityInOrderMu";
        public const string ChangeVatRateProperty = "ChangeVatRate";
        public const string ChangeCategoryProperty = "ChangeCategory";
        public const string ChangeSubcategoryProperty = "ChangeSubcategory";
        public const string ChangePkwiuProperty = "ChangePkwiu";
        public const string ChangeOrderMeasureUnitProperty = "ChangeOrderMeasureUnit";
        public const string ChangeSaleMeasureUnitProperty = "ChangeSaleMeasureUnit";

        private readonly Func<ChooserView> createChooserView;
        /// <summary>
        /// Group-edit flags: each one, when true, makes the list view model copy that field from
        /// CurrentEntity onto every chosen product.
        /// </summary>
        private bool changeOrderMeasureUnit;
        private bool changeSaleMeasureUnit;
        private bool changeVatRate;
        private bool inGroupEditMode;
        private bool changePkwiu;
        private bool changeSubcategory;
        private bool changeCategory;
        private bool changeSaleMuQuantityInOrderMu;
        private bool changeSupplier;
        
        /// <summary>
        ///     Konstruktor viewmodelu.
        /// </summary>
        public ProductEditorViewModel(  IProductService productService, 
                                        IOfferItemService offerItemService,
                                        IDictionaryService dictionaryService,
                                        Func<ChooserView> createChooserView,
                                        ClientList clientList)
        {
            AvailableCategories = new List<string>();
            AvailableSubcategories = new List<string>();
            // New products start from a blank product with the configured default VAT rate and
            // ActiveStatus 1, the value VerifyProduct treats as active (above 0).
            CurrentEntity = new Product();
            // The configuration value is cast directly to VatRateTypes, so it must hold a value
            // that unboxes to that enum.
            CurrentEntity.VatRate = (VatRateTypes)Addax.Config.Configuration.Root["OfferItems"]["DefaultProductVatRate"].GetValue();
            CurrentEntity.ActiveStatus = 1;
            this.productService = productService;
            this.offerItemService = offerItemService;
            this.dictionaryService = dictionaryService;
            // Both mode flags start false; the list view model switches group-edit on after
            // creating the editor.
            this.InGroupEditMode = false;
            PerformGroupEdition = false;
            
            ClientsList = clientList.Items;
            this.createChooserView = createChooserView;

            // An empty entry is appended so the category list also offers a blank choice.
            var categories = dictionaryService.GetDictionary("ProductCategory").Select(f => f.ValueField).ToList();
            categories.Add("");
            this.AvailableCategories = categories;
        }
        
        public ActionCommand CategoryChangedCommand
        {
            get
            {
                return new ActionCommand(CategoryChangedAction);
            }
        }
        private void CategoryChangedAction()
        {
            // Subcategories are reloaded only for a non-blank category, so clearing the category
            // keeps the previous subcategory list. For example, with category Trees the list is
            // the SubCategoriesOf_Trees dictionary plus an empty entry.
            if(!string.IsNullOrWhiteSpace(CurrentEntity.Category))
            {
                var subcategories = dictionaryService.GetDictionary("SubCategoriesOf_" + CurrentEntity.Category).Select(f => f.ValueField).ToList();
                subcategories.Add("");
                this.AvailableSubcategories = subcategories;
            }
        }
       
       
        public LocalizedEnumSource<VatRateTypes> VatRates
        {
            get
            {
                // A new localized source is built on every read from the LanguageManager
                // application resource; the as-cast yields null if that resource has another type.
                return new LocalizedEnumSource<VatRateTypes>(System.Windows.Application.Current.Resources["LanguageManager"] as LanguageManager);
            }
        }

        private List<string> availableCategories;
        public const string AvailableCategoriesProperty = "AvailableCategories";
        public virtual List<string> AvailableCategories
        {
            get
            {
                return availableCategories;
            }
            set
            {
                // Notification fires only when a different list instance is assigned, so in-place
                // changes need an explicit RaisePropertyChanged, as AfterSetEntityAction does.
                if (value != availableCategories)
                {
                    availableCategories = value;
                    RaisePropertyChanged(AvailableCategoriesProperty);
                }                                
            }
        }        

        private List<string> availableSubcategories;
        public const string AvailableSubcategoriesProperty = "AvailableSubcategories";
        public virtual List<string> AvailableSubcategories
        {
            get
            {
                return availableSubcategories;
            }
            set
            {
                if (value != availableSubcategories)
                {
                    availableSubcategories = value;
                    RaisePropertyChanged(AvailableSubcategoriesProperty);
                }

            }
        }        
        
        public LocalizedEnumSource<MeasureUnitTypes> MeasureUnits
        {
            get
            {
                return new LocalizedEnumSource<MeasureUnitTypes>(System.Windows.Application.Current.Resources["LanguageManager"] as LanguageManager);
            }
        }


        public virtual bool InGroupEditMode
        {
            get
            {
                return inGroupEditMode;
            }
            set
            {
                if (value != inGroupEditMode)
                {
                    inGroupEditMode = value;
                    RaisePropertyChanged(InGroupEditModeProperty);
                }
            }
        }

        /// <summary>
        /// Set to true only by a confirmed group save; the list view model reads it after the
        /// dialog closes to decide whether to apply the changes.
        /// </summary>
        public bool PerformGroupEdition { get; set; }

        public override bool SaveCommandAction()
        {
            if(InGroupEditMode)
            {
                // The confirmation text lists only the fields whose Change flag is set, one line
                // each.
                var result = new StringBuilder();
                result.AppendLine("Czy chcesz wykonać zmiany na wszystkich wybranych produktach? Zmiany obejmą:");
                if (ChangeCategory)
                    result.AppendLine("- kategorię;");
                if (ChangeSubcategory)
                    result.AppendLine("- podkategorię;");
                if (ChangePkwiu)
                    result.AppendLine("- PKWiU;");
                if (ChangeVatRate)
                    result.AppendLine("- stawkę Vat;");
                if (ChangeSaleMeasureUnit)
                    result.AppendLine("- jednostkę miary sprzedaży;");                
                if (ChangeOrderMeasureUnit)
                    result.AppendLine("- jednostkę miary zamówienia;");
                if (ChangeSaleMuQuantityInOrderMu)
                    result.AppendLine("- ilość j.m. sprzedaży w j.m. zamówienia;");
                if (ChangeSupplier)
                    result.AppendLine("- dostawcę");
                if(!InteractionHelper.ShowConfirmationQuestion(result.ToString(), InteractionHelper.ConfirmationType.Custom))
                    return false;
                
                // Nothing is saved in this branch: the flag and CloseAction hand control back to
                // the list view model, and the method returns false as on the cancel paths.
                this.PerformGroupEdition = true;
                this.CloseAction();
                return false;
            }
            else
            {
                // Single-product save runs validation first, then the standard save confirmation,
                // then the service call.
                if (!VerifyProduct())
                    return false;
                if (!InteractionHelper.ShowConfirmationQuestion("", InteractionHelper.ConfirmationType.Save))
                    return false;

                productService.SaveProduct(CurrentEntity);              

                // A new product gets one offer item marked Deleted that is linked to it and
                // carries its fiscal name; the delete check in the list view model expects exactly
                // this single item.
                if (InCreateMode)
                {
                    var offerItem = new OfferItem
                    {
                        ActivityStatus = OfferActiveTypes.Deleted,
                        Product = this.CurrentEntity,
                        FiscalName = this.CurrentEntity.FiscalName,
                        ActiveStatus = 1
                    };
                    offerItemService.SaveOfferItem(offerItem);
                    UpdatesNotifier.PublishAdd(offerItem, true);
                }
                return true;
            }
        }

        public override void AfterSetEntityAction()
        {
            // A loaded product whose category is missing from the dictionary list has that
            // category added so it can still be shown. The list is changed in place, so the setter
            // would not notify, hence the explicit RaisePropertyChanged.
            if (this.CurrentEntity != null && !AvailableCategories.Contains(this.CurrentEntity.Category))
            {
                this.AvailableCategories.Add(this.CurrentEntity.Category);
                RaisePropertyChanged(AvailableCategoriesProperty);
            }
            
            // The subcategory list is rebuilt for the loaded category; for a blank category the
            // previous list is kept.
            if (this.CurrentEntity != null && !string.IsNullOrWhiteSpace(this.CurrentEntity.Category))
            {
                var subcategories = dictionaryService.GetDictionary("SubCategoriesOf_" + this.CurrentEntity.Category).Select(f => f.ValueField).ToList();
                subcategories.Add("");
                this.AvailableSubcategories = subcategories;
            }
         
            // Runs after the reload above, so a subcategory missing from the fresh list is added
            // to that list.
            if (this.CurrentEntity != null && !AvailableSubcategories.Contains(this.CurrentEntity.Subcategory))
            {
                this.AvailableSubcategories.Add(this.CurrentEntity.Subcategory);
                RaisePropertyChanged(AvailableSubcategoriesProperty);
            }
        }
       

        private bool VerifyProduct()
        {
            // Checks run in order and stop at the first failure, each with its own warning:
            // missing name, missing code, code held by another product, name held by another
            // active product, and finally a name held by another record while a saved product is
            // being edited.
            if (string.IsNullOrWhiteSpace(this.CurrentEntity.ProductName))
            {
                InteractionHelper.ShowWarningMessage(ProductStrings.ResourceManager.GetString("NameMissingError", Addax.Users.ApplicationContext.CurrentCulture));
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.CurrentEntity.Code))
            {
                InteractionHelper.ShowWarningMessage(ProductStrings.ResourceManager.GetString("CodeMissingError", Addax.Users.ApplicationContext.CurrentCulture));
                return false;
            }
            // A code match conflicts only when its Id differs. For a new product with a null Id,
            // any match conflicts, whatever the other product's status.
            var cp = productService.GetProductByCode(CurrentEntity.Code);
            if (cp != null && cp.Id != CurrentEntity.Id)
            {
                InteractionHelper.ShowWarningMessage(ProductStrings.ResourceManager.GetString("CodeExistError", Addax.Users.ApplicationContext.CurrentCulture));
                return false;
            }

            var cn = productService.GetProductByName(CurrentEntity.ProductName);
            
            // A name match on an active product with a different Id is refused for both new and
            // saved products.
            if (cn != null && cn.Id != CurrentEntity.Id && cn.ActiveStatus > 0)
            {
                InteractionHelper.ShowWarningMessage(ProductStrings.ResourceManager.GetString("NameExistError", Addax.Users.ApplicationContext.CurrentCulture));
                return false;
            }

            // For a saved product (Id not null), a name match on any other record is refused, with
            // the message chosen by that record's ActiveStatus. For example, a match with Id 7 and
            // ActiveStatus 0 passes for a new product but is refused while editing product 3.
            if (cn != null && cn.Id != CurrentEntity.Id && CurrentEntity.Id != null)
            {
                if (cn.ActiveStatus > 0)
                    InteractionHelper.ShowWarningMessage("Produkt o wprowadzonej nazwie istnieje już w bazie, został wcześniej wprowadzony. Nie można zapisać drugiego produktu z taką samą nazwą.");
                else
                    InteractionHelper.ShowWarningMessage("Produkt o wprowadzonej nazwie został wcześniej wprowadzony i usunięty. Nie można edytować drugiego produktu na taką samą nazwę. Należy wprowadzić nowy produkt.");
                    
                return false;
            }
            return true;
        }

        public virtual bool ChangeCategory
        {
            get
            {
                return changeCategory;
            }
            set
            {
                // Like the other Change* setters, this notifies only when the value actually
                // changes.
                if (value != changeCategory)
                {
                    changeCategory = value;
                    RaisePropertyChanged(ChangeCategoryProperty);
                }
            }
        }

        public virtual bool ChangeSubcategory
        {
            get
            {
                return changeSubcategory;
            }
            set
            {
                if (value != changeSubcategory)
                {
                    changeSubcategory = value;
                    RaisePropertyChanged(ChangeSubcategoryProperty);
                }
            }
        }

        public virtual bool ChangePkwiu
        {
            get
            {
                return changePkwiu;
            }
            set
            {
                if (value != changePkwiu)
                {
                    changePkwiu = value;
                    RaisePropertyChanged(ChangePkwiuProperty);
                }
            }
        }


        public virtual bool ChangeVatRate
        {
            get
            {
                return changeVatRate;
            }
            set
            {
                if (value != changeVatRate)
                {
                    changeVatRate = value;
                    RaisePropertyChanged(ChangeVatRateProperty);
                }
            }
        }        

        public virtual bool ChangeSaleMeasureUnit
        {
            get
            {
                return changeSaleMeasureUnit;
            }
            set
            {
                if (value != changeSaleMeasureUnit)
                {
                    changeSaleMeasureUnit = value;
                    RaisePropertyChanged(ChangeSaleMeasureUnitProperty);
                }
            }
        }
        
        public virtual bool ChangeOrderMeasureUnit
        {
            get
            {
                return changeOrderMeasureUnit;
            }
            set
            {
                if (value != changeOrderMeasureUnit)
                {
                    changeOrderMeasureUnit = value;
                    RaisePropertyChanged(ChangeOrderMeasureUnitProperty);
                }
            }
        }        

        public virtual bool ChangeSaleMuQuantityInOrderMu
        {
            get
            {
                return changeSaleMuQuantityInOrderMu;
            }
            set
            {
                if (value != changeSaleMuQuantityInOrderMu)
                {
                    changeSaleMuQuantityInOrderMu = value;
                    RaisePropertyChanged(ChangeSaleMuQuantityInOrderMuProperty);
                }
            }
        }
        
        public const string ClientsListProperty = "ClientsList";

        public IList<CalteNix.Addax.Entities.Contractor> ClientsList
        {
            get
            {
                return clientsList;
            }
            set
            {
                // Unlike the other setters, this one notifies on every assignment, even of the
                // same list.
                clientsList = value;
                RaisePropertyChanged(ClientsListProperty);
            }
        }
        public const string ChangeSupplierProperty = "ChangeSupplier";
        private readonly IProductService productService;
        private readonly IOfferItemService offerItemService;

        public virtual bool ChangeSupplier
        {
            get
            {
                return changeSupplier;
            }
            set
            {
                if (value != changeSupplier)
                {
                    changeSupplier = value;
                    RaisePropertyChanged(ChangeSupplierProperty);
                }
            }
        }

        public void ChooseSupplier()
        {
            // Opens the chooser over ClientsList. The first selected contractor becomes the
            // supplier, and an empty selection leaves the supplier unchanged.
            var chooserView = createChooserView();
            chooserView.SetSelectionList(ClientsList, false);
            chooserView.ShowDialog();
            var l = ((ChooserViewModel)chooserView.DataContext).SelectedContractors;
            if(l.Count > 0)
            {
                CurrentEntity.Supplier = l.First();
            }
        }

        private readonly IDictionaryService dictionaryService;
    }
}
