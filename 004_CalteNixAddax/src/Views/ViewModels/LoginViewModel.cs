/*
 * Backs the login dialog. The constructor loads the users that have at least one role and
 * preselects the current user, matched by login, or else the first user. LoginUser handles three
 * cases. A selected user with an empty password opens the first-login dialog to set credentials,
 * and the user list is refreshed from the edit it saves. A matching password asks for confirmation
 * when switching to a different user, then sets ApplicationContext.CurrentUser, marks
 * LoggedInCorrectly and closes. Any other input shows an error message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using System.Windows.Threading;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using NHibernate;
using log4net;
using CalteNix.Addax.Helpers;
using System.Timers;



namespace CalteNix.Addax.Views.ViewModels
{

   
    /// <summary>
    /// Entity View Model logging.
    /// </summary>
    public class LoginViewModel : EntityViewModel<User>
    {

        #region [ Properties names ]

        public const string AvailableUsersProperty = "AvailableUsers";
        public const string SelectedUserProperty = "SelectedUser";
        public const string PasswordBoxProperty = "passwordBox";

        #endregion

        #region [ Fields ]

        private IList<User> availableUsers;

        // entity for selected item

        private User selectedUser;
        /// <summary>
        /// The password is read directly from this control when LoginCommand runs.
        /// </summary>
        private PasswordBox passwordBox;

        private IUserService userService;

        /// <summary>
        /// A factory, so a new FirstLogin dialog is created each time it is needed.
        /// </summary>
        private Func<FirstLogin> createFirstLogin;
        #endregion


        #region [ Constructors ]

        public LoginViewModel(IUserService userService, Func<FirstLogin> createFirstLogin)
        {
            this.userService = userService;
            this.createFirstLogin = createFirstLogin;
            try
            {
                // Users with no roles are left out of the choice list.
                AvailableUsers = userService.GetAllUsers().Where(us => us.UserRoles.Count > 0).ToList();
            }
            catch (Exception)
            {
                InteractionHelper.ShowErrorMessage("Nie udało się pobrać listy użytkowników.");
                // If loading fails, the list falls back to only the current user, or to an empty
                // array when nobody is logged in.
                if (ApplicationContext.CurrentUser!=null)
                    AvailableUsers = new User[] {ApplicationContext.CurrentUser};
                else
                {
                    AvailableUsers = new User[]{};
                }
            }
            // SingleOrDefault gives null when the current user's login is not in the list, and it
            // throws when two users share that login.
            SelectedUser = ApplicationContext.CurrentUser == null
                               ? AvailableUsers.FirstOrDefault()
                               : AvailableUsers.SingleOrDefault(
                                   us => us.UserLogin == ApplicationContext.CurrentUser.UserLogin);
        }

        #endregion

        
         

        #region [ Constructed Properties ]

        public User SelectedUser
        {
            get { return selectedUser; }
            set
            {
                selectedUser = value;
                RaisePropertyChanged(SelectedUserProperty);
            }
        }

        public PasswordBox PasswordBox
        {
            get { return passwordBox; }
            set
            {
                passwordBox = value;
                RaisePropertyChanged(PasswordBoxProperty);
            }
        }

        public IList<User> AvailableUsers
        {
            get { return availableUsers; }
            set
            {
                availableUsers = value;
                RaisePropertyChanged(AvailableUsersProperty);
            }
        }

        public ICommand LoginCommand
        {
            get { return new ActionCommand(LoginUser); }
        }

        private void LoginUser()
        {
            try
            {
                // An empty stored password is treated as a first login. The password box is
                // ignored, and the user sets credentials in FirstLogin instead.
                if (SelectedUser != null && SelectedUser.UserPassword.Equals(""))
                {
                    // The subscription is made before the modal dialog opens, so a saved user
                    // replaces the entry with the same Id and becomes selected. The subscription
                    // is removed once ShowDialog returns.
                    string id = UpdatesNotifier.OnEdit<User>((user, arg) =>
                    {
                        AvailableUsers.Remove(AvailableUsers.SingleOrDefault(u => u.Id == user.Id));
                        AvailableUsers.Add(user);
                        RaisePropertyChanged(AvailableUsersProperty);
                        SelectedUser = user;
                    });
                    FirstLogin firstLogin = createFirstLogin.Invoke();
                    firstLogin.SetUserToSetLogin(SelectedUser.UserLogin);
                    firstLogin.ShowDialog();
                    UpdatesNotifier.RemoveSubscription<User>(id);
                }
                else if ((SelectedUser != null) && (SelectedUser.PasswordEquals(PasswordBox.Password)))
                {
                    // Declining the confirmation returns with the dialog still open. ReloadUser
                    // runs before CurrentUser is switched to the new user.
                    if ((ApplicationContext.CurrentUser != null) && (!SelectedUser.BusinessEquals(ApplicationContext.CurrentUser)))
                    {
                        if (!InteractionHelper.ShowConfirmationQuestion("Użytkownik na którego się logujesz jest inny niż poprzednio zalogowany. Zalogowanie spowoduje przeładowanie okien." + '\n' + "Czy kontynuować?", InteractionHelper.ConfirmationType.Custom)) return;
                        ApplicationContext.ReloadUser();
                    }
                    ApplicationContext.CurrentUser = SelectedUser;
                    // The caller can check this flag to tell a successful login apart from
                    // CloseCommandAction, which closes without setting it.
                    LoggedInCorrectly = true;
                    CloseAction();
                }
                else
                {
                    MessageBox.Show("Niepoprawny login lub hasło.");
                }
            }
            catch (System.Data.DataException exc)
            {
                Log.Error(exc);
                // This specific message is reported as a wrong login or password, the same as a
                // password mismatch. Other data errors show their own message.
                if (exc.Message.Equals("No user with such login"))
                    MessageBox.Show("Niepoprawny login lub hasło.");
                else MessageBox.Show("Nieznany błąd: " + exc.Message);
            }
            catch (Exception exc)
            {
                InteractionHelper.ShowErrorMessage("Błąd podczas logowania.");
                Log.Error("On login window login", exc);
                
            }
        }
        #endregion

        public override void CloseCommandAction()
        {
            CloseAction();
        }

        public bool LoggedInCorrectly { get; set; }
        /// <summary>
        /// The logger is named after LoginView, not after this view model.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(LoginView));
        

    }

}
