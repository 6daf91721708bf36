/*
 * Provides a category filter for product and offer item lists. It offers a combo box that lists an
 * all-categories entry followed by the ProductCategory dictionary values, plus predicates that
 * test an item against the current selection. Changing the selection refreshes UsedView, so that
 * property must be set before the user changes the combo box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using Xceed.Wpf.Toolkit;
using CalteNix.Addax.Service;
using CalteNix.Addax.Offers;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Products.Views
{
    public class CategoriesFilterControl : NotifyObjectBase
    {        
        private List<string> availableCategories;
        public virtual List<string> AvailableCategories 
        {
            get { return availableCategories; }
            set 
            {
                availableCategories = value;
                RaisePropertyChanged(AvailableCategoriesProperty);
            }
        }

        /// <summary>
        /// The localized all-categories label; this same string instance is placed first in
        /// AvailableCategories and compared by reference in the filters.
        /// </summary>
        private string allCategoriesString;
        public const string AvailableCategoriesProperty = "AvailableCategories";
        
        public CategoriesFilterControl(IDictionaryService dictionaryService)
        {
            allCategoriesString = OfferStrings.ResourceManager.GetString("AllCategories", ApplicationContext.CurrentCulture);
            var categories = new List<string>() {allCategoriesString};
            // Categories come from the ValueField of each ProductCategory dictionary entry, in
            // dictionary order.
            categories.AddRange(dictionaryService.GetDictionary("ProductCategory").Select(fi => fi.ValueField).ToList());
            AvailableCategories = categories;
        }
        
        /// <summary>
        /// Each read builds a new ComboBox that starts on the all-categories entry. Callers should
        /// keep the returned control and pass that same control to the filter methods.
        /// </summary>
        public UIElement FilterControl
        {
            get
            {
                var control = new ComboBox()  
                                    {
                                        MinWidth = 150,
                                        ItemsSource = AvailableCategories,
                                        Margin = new Thickness(5, 5, 5, 5)
                                    };
                control.SelectedValue = allCategoriesString;
                control.SelectionChanged += (s, arg) => UsedView.View.SafeRefresh();
                return control;                
            }
        }
        
        public bool AdditionalFilterAction(UIElement filterControl, OfferItem offerItem)
        {
            var category = filterControl as ComboBox;

            // Casting to object makes this a reference comparison, which matches because the
            // selected item is the very instance stored in AvailableCategories.
            if (category.SelectedValue == (object)allCategoriesString) return true;

            // When a specific category is selected, an offer item without a product is filtered
            // out.
            if (offerItem == null || offerItem.Product==null) return false;

            // The category must match exactly, including case.
            return (offerItem.Product.Category == (string) category.SelectedValue);
        }

        public bool AdditionalFilterAction(UIElement filterControl, Product product)
        {
            var category = filterControl as ComboBox;

            // Same reference check as the offer item overload; with all categories selected, every
            // product passes, including null.
            if (category.SelectedValue == (object)allCategoriesString) return true;

            if (product == null) return false;

            return (product.Category == (string) category.SelectedValue);
        }

        public System.Windows.Data.CollectionViewSource UsedView { get; set; }
    }
}
