/*
 * Code-behind of the configuration editor window. It shows the view model's config tree, sets the
 * view model as DataContext and adds Save and Cancel buttons in the basic button style.
 */
using System.Windows;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Config.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Config.Views
{
    /// <summary>
    ///   Interaktionslogik für ConfigurationEditorView.xaml
    /// </summary>
    public partial class ConfigurationEditorView : AdvancedWindow
    {

        public ConfigurationEditorView(ConfigurationEditorViewModel viewModel)
        {
            InitializeComponent();
            Tree.Model = new ConfigTreeModel(viewModel.Config);
            DataContext = viewModel;
            var resourceStyleBasic = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            
            // The panel is registered under the name that both RegisterButtonInRegion calls use,
            // so it must be added first. Save needs the roles edit access right, while Cancel
            // needs none.
            registeredStackPanels.Add("ConfigPanel", ConfigPanel);
            
            RegisterButtonInRegion("ConfigPanel", "SaveCommand", SharedStrings.Save, resourceStyleBasic, new [] { AccesRightsObjects.RolesAccessRights.GetRolesEditAccessRight() });
            RegisterButtonInRegion("ConfigPanel", "CancelCommand", SharedStrings.Cancel, resourceStyleBasic, new AccessRight[0]);

        }
    }
}
