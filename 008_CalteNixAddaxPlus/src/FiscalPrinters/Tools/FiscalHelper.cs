using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.FiscalPrinters.Tools
{
    /// <summary>
    /// Class contains some simple functions that it may be helpful for working with fiscal printer
    /// </summary>
    class FiscalHelper
    {
        #region public static members
        #region methods

        #region GetCashierName
        /// <summary>
        /// Constructs a name of current user, at most 30 signs long, for the fiscal printer
        /// </summary>
        /// <returns>User's name</returns>
        public static string GetCashierName()
        {
            // The name is built as surname followed by first name with no separator. The surname
            // is cut to 12 characters and the whole result to 30.
            string name = "";
            
            // With no logged-in user, the fixed name "admin" is used.
            if (ApplicationContext.CurrentUser == null)
                return "admin";

            // UserSurname must not be null, or reading Length throws.
            if (ApplicationContext.CurrentUser.UserSurname.Length > 12)
                name = ApplicationContext.CurrentUser.UserSurname.Substring(0, 12);
            else
            {
                name = ApplicationContext.CurrentUser.UserSurname;
            }

            name += ApplicationContext.CurrentUser.UserName;

            // Example: a 12-character surname plus a 25-character name gives 37 characters, which
            // is cut to the first 30.
            if (name.Length > 30)
            {
                name = name.Substring(0, 30);
            }

            return name;
        }
        #endregion GetCashierName
        
        #endregion methods
        #endregion
    }
}
