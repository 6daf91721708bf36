/*
 * Hosts the product list view and attaches its command buttons. The constructor names two stack
 * panels, then registers add, delete and group-modify buttons in one and an open button in the
 * other, each tied to a view-model command name and the product access right it requires.
 * Double-clicking the grid runs the view model's edit command, and pressing Return in the search
 * box runs its search command.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xaml;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Products.Views.ViewModels;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Products.Views
{
    /// <summary>
    ///     Interaction logic for ProductControl.xaml
    /// </summary>
    public partial class ProductControl
    {
        public ProductControl(ProductControlViewModel viewModel)
        {
            InitializeComponent();
            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // Panels are added under string keys first because each later registration names its
            // target panel by that same key.
            registeredStackPanels.Add("ProductCommandsPanel", ProductCommandsPanel);
            registeredStackPanels.Add("ProductPanelRight", ProductPanelRight);

            RegisterButtonInRegion("ProductCommandsPanel", "AddProductCommand", ProductStrings.AddProduct, buttonStyle,
                new[] {ProductAccessRights.GetProductEditAccessRight()});
            RegisterButtonInRegion("ProductCommandsPanel", "DeleteProductCommand", ProductStrings.DeleteProduct, buttonStyle,
                new[] {ProductAccessRights.GetProductEditAccessRight()});
            RegisterButtonInRegion("ProductCommandsPanel", "ModifyManyProductsCommand", ProductStrings.GroupProductModification, buttonStyle,
                new[] { ProductAccessRights.GetProductEditAccessRight() });

            DataContext = viewModel;
            // The open button needs only the browse right, unlike the three edit-right buttons,
            // and takes its caption from the documents resources in the current application
            // culture.
            RegisterButtonInRegion("ProductPanelRight", "EditProductCommand", Documents.DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture), buttonStyle,
                new[] { ProductAccessRights.GetProductBrowseAccessRight() });
        }

        private void productGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ((ProductControlViewModel) DataContext).EditProductCommand.Execute(null);
        }

        private void IfEnterKeyPressed(object sender, KeyEventArgs e)
        {
            // Only Return triggers a search; every other key passes through untouched.
            if (e.Key != Key.Return) return;
            // Focus moves to the search button before the command runs, so any update of the
            // search text that waits for lost focus happens first.
            SearchButton.Focus();
            ((ProductControlViewModel) DataContext).SearchCommand.Execute(null);
        }
    }
}
