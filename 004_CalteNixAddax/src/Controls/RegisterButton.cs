/*
 * Pairs a button with the access rights a user needs to see it.
 */
using CalteNix.Addax.AccessRights;
using System.Windows.Controls;

namespace CalteNix.Addax.Controls
{
    public class RegisterButton
    {
        public AccessRight[] RequiredAccesRights { get; set; }

        public Button Button { get; set; }
    }
}
