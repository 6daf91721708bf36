/*
 * Editor window for one product. The constructor binds the given view model and keeps the product
 * service for code generation. It registers a save button that needs the product edit right and a
 * cancel button that needs no right. Event handlers forward supplier choice and category changes
 * to the view model and fill in a product code from the name.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Xaml;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Products.Views.ViewModels;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Products.Views
{
    /// <summary>
    ///     Interaction logic for ProductEditorView.xaml
    /// </summary>
    public partial class ProductEditorView
    {
        private readonly IProductService productService;

        public ProductEditorView(ProductEditorViewModel viewModel, IProductService productService)
        {
            InitializeComponent();
            DataContext = viewModel;
            this.productService = productService;
            var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            registeredStackPanels.Add("ProductPanel", ProductPanel);
            RegisterButtonInRegion("ProductPanel", "SaveCommand", SharedStrings.Save, buttonStyle,
                new[] {AccessRights.AccesRightsObjects.ProductAccessRights.GetProductEditAccessRight()});

            RegisterButtonInRegion("ProductPanel", "CancelCommand", SharedStrings.Cancel, buttonStyle,
                new AccessRights.AccessRight[0]);
        }

        private void ChooseSupplierClick(object sender, RoutedEventArgs e)
        {
            ((ProductEditorViewModel) DataContext).ChooseSupplier();
        }

        private void ProductNameLostFocus(object sender, RoutedEventArgs e)
        {
            var viewModel = (ProductEditorViewModel) DataContext;
            if (string.IsNullOrWhiteSpace(ProductNameTextBox.Text)) return;
            // A code that is already present is never overwritten, and a blank name yields no
            // code. For example, the name 'Widget' with an empty code gets a generated code, while
            // an existing code stays as it is.
            if (!string.IsNullOrWhiteSpace(viewModel.CurrentEntity.Code)) return;
            viewModel.CurrentEntity.Code = AdditionalTools.GenerateCode(ProductNameTextBox.Text, productService);
        }

        /// <summary>
        /// The command is executed with a fresh dummy object as its parameter on every selection
        /// change.
        /// </summary>
        private void CategoryComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ProductEditorViewModel) DataContext).CategoryChangedCommand.Execute(new object());
        }
    }
}
