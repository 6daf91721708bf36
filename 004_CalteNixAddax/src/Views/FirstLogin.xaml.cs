using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Views
{
    /// <summary>
    /// Interaction logic for FirstLogin.xaml
    /// </summary>
    public partial class FirstLogin : AdvancedWindow
    {
        private CalteNix.Addax.Entities.User userToLogin;

        private readonly IUserService userService;

        public FirstLogin(IUserService userService)
        {
            InitializeComponent();
            this.userService = userService;
        }

        /// <summary>
        /// Must be called before the save button is clicked, since button1_Click writes to
        /// userToLogin.
        /// </summary>
        public void SetUserToSetLogin(string login)
        {
            userToLogin = userService.GetUserByLogin(login);

            nameTextBox.Text = userToLogin.UserName;
            surnameTextBox.Text = userToLogin.UserSurname;
            loginText.Text = userToLogin.UserLogin;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // An empty password is refused, and both boxes must match before anything is stored.
            if (passwordBox1.Password.Equals(""))
            {
                MessageBox.Show("Proszę wprowadzić hasło.");
            }
            else if (!passwordBox1.Password.Equals(passwordBox2.Password))
            {
                MessageBox.Show("Hasła w obu polach muszą być identyczne.");
            }
            else
            { //based on http://www.codeproject.com/Articles/29133/Salted-Password-Hashing-with-PBKDF2-SHA-and-C
                // Generate the hash value to store.

                using (var pbkdf2 = new System.Security.Cryptography.Rfc2898DeriveBytes(passwordBox1.Password, 20))
                {
                    // Generate the salt value to be stored with the password.
                    byte[] salt = pbkdf2.Salt;

                    // Generate the hash value to be stored as the password.
                    // The 20 is the length of the password hash.
                    byte[] hash = pbkdf2.GetBytes(20);

                    //concatenate both hash and salt and save them as base64 string (password is self-describing)
                    string pass = Convert.ToBase64String(hash);
                    // Stored format is Base64(hash) followed by Base64(salt). Each is 20 bytes,
                    // which gives 28 characters, so the value is 56 characters: hash first, salt
                    // last. Checking a password must split it at 28 and derive with the same
                    // default iteration count.
                    pass = pass + Convert.ToBase64String(salt);

                    userToLogin.UserPassword = pass;
                }

                // Name, surname and login come from the text boxes, so edits made here are saved
                // along with the password.
                userToLogin.UserName = nameTextBox.Text;
                userToLogin.UserSurname = surnameTextBox.Text;
                userToLogin.UserLogin = loginText.Text;

                userService.SaveUser(userToLogin);
                // Published after SaveUser so listeners see the stored state.
                Helpers.UpdatesNotifier.PublishEdit(userToLogin, true, false);

                Close();
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
