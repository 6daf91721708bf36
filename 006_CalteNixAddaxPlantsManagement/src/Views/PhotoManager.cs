/*
 * Sets up the photo management window. The supplied view model becomes its data context. The
 * PhotoPanel stack panel is registered under a name, so that Save and Cancel buttons with a shared
 * style can be added to that region.
 */
#region

using System.Windows.Controls;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.PlantsManagement.Views.ViewModels;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using System.Windows;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.PlantsManagement.Plants;

#endregion

namespace CalteNix.Addax.PlantsManagement.Views
{
    /// <summary>
    /// Interaction logic for PhotoManager.xaml
    /// </summary>
    public partial class PhotoManager : AdvancedWindow
    {
        public PhotoManager(PhotoManagerViewModel viewModel, IPlantPictureService plantPictureService, IPlantService plantService)
        {
            InitializeComponent();
            DataContext = viewModel;

            Style buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // The key must match the region name passed to RegisterButtonInRegion below, so the
            // panel is added before the buttons are registered.
            registeredStackPanels.Add("PhotoPanel", PhotoPanel);
            // The Save button is registered with the plants edit right.
            RegisterButtonInRegion("PhotoPanel", "SaveCommand", SharedStrings.Save
                    , buttonStyle, new AccessRight[] { PlantsAccessRights.GetPlantsEditAccessRight() });
            // Cancel is passed an empty access-right array, so no right is listed for it.
            RegisterButtonInRegion("PhotoPanel", "CancelCommand", SharedStrings.Cancel, buttonStyle, new AccessRight[0]);
        }
    }
}
