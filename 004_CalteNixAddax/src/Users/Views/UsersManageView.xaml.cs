/*
 * Builds the user and role management window. It registers its stack panels as named regions and
 * sets the given view model as the data context. It then adds buttons to each region, and each
 * button is tied to a view model command by the command's name.
 */
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Roles;
using CalteNix.Addax.Users.Views.ViewModels;
using System.Windows.Controls;
using System.Windows;

namespace CalteNix.Addax.Users.Views
{
    /// <summary>
    /// Interaction logic for UsersManageView.xaml
    /// </summary>
    public partial class UsersManageView : AdvancedWindow
    {
        public UsersManageView(UsersManageViewModel viewModel)
        {
            InitializeComponent();
            // A panel must be registered under its region key before RegisterButtonInRegion can
            // use that key.
            registeredStackPanels.Add("RoleButtons", RoleStackPanel);
            registeredStackPanels.Add("UserPanel", UserPanel);
            registeredStackPanels.Add("UserRolePanel", UserRolePanel);

            // Command names such as "AddRoleCommand" and "WithdrawRoleCommand" match ICommand
            // properties on UsersManageViewModel.
            DataContext = viewModel;

            Style buttonsStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");
            // The Add, Edit and Delete role buttons all use the roles edit access right. The
            // Assign and Withdraw buttons use the roles assign right.
            RegisterButtonInRegion("RoleButtons", "AddRoleCommand", RolesStrings.AddRole, buttonsStyle, AccessRights.AccesRightsObjects.RolesAccessRights.GetRolesEditAccessRight());
            RegisterButtonInRegion("RoleButtons", "EditRoleCommand", RolesStrings.EditRole, buttonsStyle, AccessRights.AccesRightsObjects.RolesAccessRights.GetRolesEditAccessRight());
            RegisterButtonInRegion("RoleButtons", "DeleteRoleCommand", RolesStrings.DeleteRole, buttonsStyle, AccessRights.AccesRightsObjects.RolesAccessRights.GetRolesEditAccessRight());
            RegisterButtonInRegion("RoleButtons", "AssignRoleCommand", RolesStrings.AssignRole, buttonsStyle, AccessRights.AccesRightsObjects.RolesAccessRights.GetRolesAssignAccessRight());

            RegisterButtonInRegion("UserPanel", "AddUserCommand", UsersStrings.AddUser, buttonsStyle, AccessRights.AccesRightsObjects.UserAccessRights.GetUsersCreateAccessRight());            
            RegisterButtonInRegion("UserRolePanel", "WithdrawRoleCommand", RolesStrings.WithdrawRole, buttonsStyle, AccessRights.AccesRightsObjects.RolesAccessRights.GetRolesAssignAccessRight());

            // This panel is registered only here, just before its own buttons are added.
            registeredStackPanels.Add("UserManagePanel", UserManagePanel);
            RegisterButtonInRegion("UserManagePanel", "SaveCommand", InterfaceTools.SharedStrings.Save, buttonsStyle, AccessRights.AccesRightsObjects.UserAccessRights.GetUsersEditAccessRight());
            // Cancel is the only button registered without an access-right argument.
            RegisterButtonInRegion("UserManagePanel", "CancelCommand", InterfaceTools.SharedStrings.Cancel, buttonsStyle);
        }
    }
}
