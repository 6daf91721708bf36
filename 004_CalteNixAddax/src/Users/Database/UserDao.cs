using System.Collections.Generic;
using System.Linq;
using NHibernate;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Database;


namespace CalteNix.Addax.Users.Database
{
    /// <summary>
    /// Represents user data access object.
    /// </summary>
    public class UserDao : IUserDao
    {                
        
        /// <summary>
        /// User loading by user login.
        /// </summary>
        /// <param name="login">User login.</param>
        /// <param name="session">NHibernate session.</param>
        /// <returns>User with given login.</returns>
        public User GetUserByLogin(string login, ISession session)
        {
            // SingleOrDefault returns null when no user has the login, and throws when more than
            // one does.
            return session.QueryOver<User>()
               .Where(us => us.UserLogin == login)
               .SingleOrDefault();
        }

        /// <summary>
        /// User saving or updating in the database.
        /// </summary>
        /// <param name="user">Instance of user object.</param>
        /// <param name="session">NHibernate session.</param>
        public void SaveUser(User user, ISession session)
        {
            // SaveOrUpdate inserts a new user and updates an existing one.
            session.SaveOrUpdate(user);
        }
        
        /// <summary>
        /// All users loading.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        /// <returns>All users in the database.</returns>
        public IList<User> GetAllUsers(ISession session)
        {
            var result = session.QueryOver<User>().List();
            foreach (var user in result)
            {
                // Roles are loaded now, while the session is open, because the caller closes it
                // before the users are used.
                NHibernate.NHibernateUtil.Initialize(user.UserRoles);
            }
            return result;
        }

        /// <summary>
        /// All users logins loading.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        /// <returns>All users logins in the system.</returns>
        public IList<string> GetAllLogins(ISession session)
        {
            // Only the login column is selected, so no whole User objects are loaded.
            var ret = session.QueryOver<User>()
                .Select(us => us.UserLogin)
                .List<string>();

            return ret;
        }

        /// <summary>
        /// User loading by given values.
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <param name="userSurname">User surname.</param>
        /// <param name="userLogin">User login.</param>
        /// <param name="session">NHibernate session</param>
        /// <returns>User with given values.</returns>
        public User GetByUnique(string userName, string userSurname, string userLogin, ISession session)
        {
            // All three values must match; more than one match throws.
            return session.QueryOver<User>()
                .Where(u => u.UserName == userName && u.UserSurname == userSurname && u.UserLogin == userLogin)
                .SingleOrDefault();
        }
    }
}
