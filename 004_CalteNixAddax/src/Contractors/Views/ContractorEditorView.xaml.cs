/*
 * Hosts the contractor editor window around a ContractorEditorViewModel and builds its button bar.
 * Save needs the client edit right and is tied to the view model's InEditMode through a
 * BoolToVisibilityConverter. Cancel needs no right.
 */
using System.Windows;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Contractors.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
namespace CalteNix.Addax.Contractors.Views
{
    public partial class ContractorEditorView : AdvancedWindow
    {
        public ContractorEditorView(ContractorEditorViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            var menuButtonStyle = ControlHelper.GetResource<Style>(
              "/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The panel is added under the key "ClientPanel" before any button is registered into
            // a region of that name.
            registeredStackPanels.Add("ClientPanel", ClientPanel);
            RegisterButtonInRegion("ClientPanel", "SaveCommand", SharedStrings.Save,
                               menuButtonStyle, new[] { ClientsAccessRights.GetClientEditAccessRight() },
                               "InEditMode", new Addax.Views.Converters.BoolToVisibilityConverter());
            // An empty rights array means no access right is required for Cancel.
            RegisterButtonInRegion("ClientPanel", "CancelCommand", SharedStrings.Cancel,
                   menuButtonStyle, new AccessRights.AccessRight[0]);
        }
        public void CancelButtonClick(object sender, RoutedEventArgs args)
        {
            // The question is shown with an empty text and the Cancel confirmation type. If the
            // user declines, the method returns and the window stays open.
            if (!InteractionHelper.ShowConfirmationQuestion("", InteractionHelper.ConfirmationType.Cancel))
                return;
            Close();
        }
    }
}
