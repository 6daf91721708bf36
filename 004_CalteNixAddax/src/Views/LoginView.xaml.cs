/*
 * Shows the login window bound to a LoginViewModel and hands the password box to that view model.
 * On load it logs in automatically when the only available user has no password. Closing the
 * window without a successful login closes the whole application. Errors during setup and load are
 * logged, not rethrown.
 */
using CalteNix.Addax.Controls;
using System;
using System.Windows;
using log4net;
using log4net.Core;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : AdvancedWindow
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LoginView));

        public LoginView(LoginViewModel viewModel)
        {
            // The DataContext is assigned before InitializeComponent, so bindings find the view
            // model when the XAML loads.
            DataContext = viewModel;
            try
            {
                InitializeComponent();
                loginBox.Focus();
                ((LoginViewModel) DataContext).PasswordBox = passwordBox;
            }
            catch (Exception ex)
            {
                Log.Error("On login window init", ex);
            }
            
            // The handler is added outside the try, so it is attached even if the setup above
            // failed.
            Closing += (s, arg) =>
                {
                    if(!viewModel.LoggedInCorrectly)
                        ApplicationContext.CloseApplication(this, arg);
                };
        }

        /// <summary>
        /// Sets focus on login text box to provide possibility
        /// to immediately input text.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                loginBox.Focus();
                var model = ((LoginViewModel) DataContext);                
                // Example: a single user with a null or empty password triggers LoginCommand with
                // a null parameter, without any typing. Two users, or one user with a password,
                // leaves the window waiting for input.
                if(model.AvailableUsers.Count == 1 && string.IsNullOrEmpty(model.AvailableUsers[0].UserPassword))
                {
                    ((LoginViewModel)DataContext).LoginCommand.Execute(null);
                }
            }
            catch(Exception ex)
            {
                Log.Error("On login window loaded", ex);
            }
        }

    }
}
