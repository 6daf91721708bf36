/*
 * Window for editing a user: binds the given view model and places Save and Cancel buttons, drawn
 * with the shared basic button style, in the UserPanel region.
 */
using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users.Views.ViewModels;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using System.Windows.Controls;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Properties;

namespace CalteNix.Addax.Users.Views
{
    /// <summary>
    /// Interaction logic for UserEditView.xaml
    /// </summary>
    public partial class UserEditView : AdvancedWindow
    {
        #region constructors
        public UserEditView( UserEditViewModel viewModel )
        {
            InitializeComponent();
            DataContext = viewModel;

            var buttonStyle = ControlHelper.GetResource<Style>( @"/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml" );

            // The panel must be registered under "UserPanel" before buttons name that region. Save
            // lists the users-edit access right; Cancel lists none.
            registeredStackPanels.Add( "UserPanel", UserPanel );
            RegisterButtonInRegion( "UserPanel", "SaveCommand", SharedStrings.Save, buttonStyle, new AccessRight[] { UserAccessRights.GetUsersEditAccessRight( null ) }, null, null );
            RegisterButtonInRegion( "UserPanel", "CancelCommand", SharedStrings.Cancel, buttonStyle, new AccessRight[0], null, null );
        }

        #endregion


    }
}
