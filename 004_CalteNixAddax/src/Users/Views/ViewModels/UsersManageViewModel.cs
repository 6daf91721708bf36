using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Roles;
using CalteNix.Addax.Roles.Views;
using CalteNix.Addax.Roles.Views.ViewModels;
using System.Collections.ObjectModel;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Users.Views.ViewModels;
using NHibernate.Exceptions;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Users.Views.ViewModels
{
    /// <summary>
    /// View model for UserManage view.
    /// </summary>
    public class UsersManageViewModel : EntityViewModel<User>
    {
        /// <summary>
        /// Users list property name.
        /// </summary>
        public const string UsersListProperty = "UsersList";
        /// <summary>
        /// Current user role property name.
        /// </summary>
        public const string CurrentUserRoleProperty = "CurrentUserRole";
        /// <summary>
        /// Current user property name.
        /// </summary>
        public const string CurrentUserProperty = "CurrentUser";
        /// <summary>
        /// Roles list property name.
        /// </summary>
        public const string RolesListProperty = "RolesList";
        /// <summary>
        /// Current role property name.
        /// </summary>
        public const string CurrentRoleProperty = "CurrentRole";


        /// <summary>
        /// Users list.
        /// </summary>
        private IList<User> usersList;
        /// <summary>
        /// Current role assigned to user.
        /// </summary>
        private Role currentUserRole;
        /// <summary>
        /// Current user.
        /// </summary>
        private User currentUser;
        /// <summary>
        /// Roles list.
        /// </summary>
        private IList<Role> rolesList;
        /// <summary>
        /// Current role.
        /// </summary>
        private Role currentRole;

        /// <summary>
        /// Instance of IRoleService object.
        /// </summary>
        private readonly IRoleService roleService;
        /// <summary>
        /// Instance of IUserService object.
        /// </summary>
        private readonly IUserService userService;
        /// <summary>
        /// Function creating RoleEditorView object.
        /// </summary>
        private readonly Func<RoleEditorView> createRoleEditor;
        /// <summary>
        /// Function creating UserEditView object.
        /// </summary>
        private readonly Func<UserEditView> createUserEdit;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="userService">IUserService object.</param>
        /// <param name="roleService">IRoleService object.</param>
        /// <param name="createRoleEditor">Function creating RoleEditorView object.</param>
        /// <param name="createUserEdit">Function creating UserEditView object.</param>
        public UsersManageViewModel(IUserService userService, IRoleService roleService,
            Func<RoleEditorView> createRoleEditor, Func<UserEditView> createUserEdit)
        {
            this.userService = userService;
            this.roleService = roleService;
            this.createUserEdit = createUserEdit;
            this.createRoleEditor = createRoleEditor;

            // Both lists are loaded once, at construction, and are not reloaded after later saves.
            UsersList = userService.GetAllUsers();
            RolesList = roleService.GetAllRoles();
        }

        /// <summary>
        /// Gets and sets users list.
        /// </summary>
        public IList<User> UsersList
        {
            get
            {
                return usersList;
            }
            set
            {
                // The incoming list is wrapped in a new ObservableCollection so that adding or
                // removing items updates bound views; the getter returns that wrapper, not the
                // caller's list.
                usersList = new ObservableCollection<User>(value);
                RaisePropertyChanged(UsersListProperty);
            }
        }

        /// <summary>
        /// Gets AddUserCommand command.
        /// </summary>
        public ICommand AddUserCommand
        {
            get
            {
                // Each read of the property builds a new ActionCommand.
                return new ActionCommand(AddUser);
            }
        }

        /// <summary>
        /// Gets and sets current role assigned to user.
        /// </summary>
        public Role CurrentUserRole
        {
            get
            {
                return currentUserRole;
            }
            set
            {
                currentUserRole = value;
                RaisePropertyChanged(CurrentUserRoleProperty);
            }
        }

        /// <summary>
        /// Gets and sets current user.
        /// </summary>
        public User CurrentUser
        {
            get
            {
                return currentUser;
            }
            set
            {
                currentUser = value;
                RaisePropertyChanged(CurrentUserProperty);
            }
        }

        /// <summary>
        /// Gets WithdrawRoleCommand command.
        /// </summary>
        public ICommand WithdrawRoleCommand
        {
            get
            {
                return new ActionCommand(WithdrawRole);
            }
        }

        /// <summary>
        /// Gets and sets roles list.
        /// </summary>
        public IList<Role> RolesList
        {
            get
            {
                return rolesList;
            }
            set
            {
                rolesList = new ObservableCollection<Role>(value);
                RaisePropertyChanged(RolesListProperty);
            }
        }

        /// <summary>
        /// Gets and sets current role.
        /// </summary>
        public Role CurrentRole
        {
            get
            {
                return currentRole;
            }
            set
            {
                currentRole = value;
                RaisePropertyChanged(CurrentRoleProperty);
            }
        }

        /// <summary>
        /// Gets AddRoleCommand command.
        /// </summary>
        public ICommand AddRoleCommand
        {
            get
            {
                return new ActionCommand(AddRole);
            }
        }

        /// <summary>
        /// Gets EditRoleCommand command.
        /// </summary>
        public ICommand EditRoleCommand
        {
            get
            {
                return new ActionCommand(EditRole);
            }
        }

        /// <summary>
        /// Gets DeleteRoleCommand command.
        /// </summary>
        public ICommand DeleteRoleCommand
        {
            get
            {
                return new ActionCommand(DeleteRole);
            }
        }

        /// <summary>
        /// Gets AssignRoleCommand command.
        /// </summary>
        public ICommand AssignRoleCommand
        {
            get
            {
                return new ActionCommand(AssignRole);
            }
        }

        /// <summary>
        /// Save command action.
        /// </summary>
        /// <returns>Value indicating if command successfully executed.</returns>
        public override bool SaveCommandAction()
        {
            // Every listed user is saved, each in its own session and transaction, so a failure
            // part way leaves the earlier users already saved.
            foreach (var user in UsersList)
            {
                userService.SaveUser(user);
            }
            return true;
        }

        /// <summary>
        /// Deletes current role.
        /// </summary>
        private void DeleteRole()
        {
            // With no role selected this does nothing, and nothing is asked.
            if (CurrentRole == null)
                return;
            if (!InterfaceTools.InteractionHelper.ShowConfirmationQuestion("", InterfaceTools.InteractionHelper.ConfirmationType.Delete))
                return;

            // A database error on delete is taken to mean the role is still assigned to users; the
            // role then stays in the list and no deletion is published.
            try
            {
                roleService.RemoveRole(CurrentRole);
            }
            catch (GenericADOException)
            {
                InterfaceTools.InteractionHelper.ShowErrorMessage(RolesStrings.RoleUsedMessage);
                return;
            }
            // The role is removed from the list only after the database delete succeeds.
            RolesList.Remove(CurrentRole);
            UpdatesNotifier.PublishDeleted(CurrentRole);
            RaisePropertyChanged(RolesListProperty);
        }

        /// <summary>
        /// Modifies current role.
        /// </summary>
        private void EditRole()
        {
            if (CurrentRole == null)
                return;
            
            // While the editor is open, a saved role replaces the values of the list entry with
            // the same Id in place, so the existing object and its bindings stay.
            var subscriptionName = UpdatesNotifier.OnAddNew<Role>((role, arg) =>
                {
                    var roleInList = RolesList.SingleOrDefault(roleL => roleL.Id == role.Id);
                    if (roleInList != null)
                        roleInList.CopyValuesFrom(role); 
                });
            
            var roleEditor = createRoleEditor();
            ((RoleEditorViewModel)roleEditor.DataContext).SetEntityForEdit(CurrentRole);
            // ShowDialog blocks, so the subscription covers exactly the time the editor is open.
            roleEditor.ShowDialog();
            
            UpdatesNotifier.RemoveSubscription<Role>(subscriptionName);
        }

        /// <summary>
        /// Assigns role to current user.
        /// </summary>
        private void AssignRole()
        {
            if (CurrentRole == null || CurrentUser == null)
                return;

            // A role already held, by business equality rather than reference, is not added a
            // second time.
            if (CurrentUser.UserRoles.Any(role => role.BusinessEquals(CurrentRole)))
                return;

            // This only changes the user in memory; it reaches the database when Save is run.
            CurrentUser.UserRoles.Add(CurrentRole);
            // UserRoles is a plain list, so the list box is told to read it again.
            System.Windows.Data.CollectionViewSource.GetDefaultView(CurrentUser.UserRoles).Refresh();
            RaisePropertyChanged(CurrentUserProperty);
        }

        /// <summary>
        /// Creates new role.
        /// </summary>
        private void AddRole()
        {
            // Roles saved in the editor are added to the list; the subscription ends once the
            // modal editor closes.
            var subscriptionName = UpdatesNotifier.OnAddNew<Role>((role, arg) =>
            {
                RolesList.Add(role);
                RaisePropertyChanged(RolesListProperty);
            });

            var roleEditor = createRoleEditor();
            roleEditor.ShowDialog();

            UpdatesNotifier.RemoveSubscription<Role>(subscriptionName);
        }

        /// <summary>
        /// Withdraws role from current user.
        /// </summary>
        private void WithdrawRole()
        {
            // With a null CurrentUserRole nothing is removed, but the change is still raised.
            if (CurrentUserRole != null)
            {
                CurrentUser.UserRoles.Remove(CurrentUserRole);
                System.Windows.Data.CollectionViewSource.GetDefaultView(CurrentUser.UserRoles).Refresh();
            }
            RaisePropertyChanged(CurrentUserProperty);
        }

        /// <summary>
        /// Adds new user.
        /// </summary>
        private void AddUser()
        {
            // A user saved in the modal edit window is appended to the list while that window is
            // open.
            var subscriptionName = UpdatesNotifier.OnAddNew<User>((user, arg) =>
                {
                    UsersList.Add(user);
                    RaisePropertyChanged(UsersListProperty);
                });

            var userEdit = createUserEdit();
            userEdit.ShowDialog();

            UpdatesNotifier.RemoveSubscription<User>(subscriptionName);
        }
    }
}
