/*
 * Code-behind for the category editing window. It binds the view model, centres the window and
 * registers Save and Cancel buttons in the categories panel, with Save requiring the product edit
 * right. SetCategoryConstraint switches the window to editing the subcategories of one category.
 */
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Products.Views.ViewModels;

namespace CalteNix.Addax.Products.Views
{
    public partial class CategoryEditView : AdvancedWindow
    {
        public CategoryEditView(CategoryEditViewModel viewModel)
        {
            InitializeComponent();            
            DataContext = viewModel;

            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            Style buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // The panel is added to registeredStackPanels under this key, and the button
            // registrations below name that same key as their region.
            registeredStackPanels.Add("CategoriesPanel", CategoriesPanel);
            RegisterButtonInRegion("CategoriesPanel", "SaveCommand", SharedStrings.Save, buttonStyle, AccesRightsObjects.ProductAccessRights.GetProductEditAccessRight());
            RegisterButtonInRegion("CategoriesPanel", "CancelCommand", SharedStrings.Cancel, buttonStyle);
        }

        /// <summary>
        /// Call after construction. It passes the category to the view model and relabels the title
        /// and buttons for subcategories.
        /// </summary>
        public void SetCategoryConstraint(string categoryName)
        {
            ((CategoryEditViewModel)DataContext).SetCategoryConstraint(categoryName);
            Title = "Edycja podkategorii";
            AddCategoryButton.Content = "Dodaj podkategorię";
            RemoveCategoryButton.Content = "Usuń podkategorię";
        }
    }
}
