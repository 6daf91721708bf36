using System.Collections.Generic;
using NHibernate;
using CalteNix.Addax.Database;
using CalteNix.Addax.Service;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Users.Database
{
    internal class UserService : ServiceBase, IUserService
    {
        private IUserDao userDao;

        /// <summary>
        /// Creating new instance of class.
        /// </summary>
        public UserService(ISessionFactory sessionFactory, IUserDao userDao)
            : base(sessionFactory)
        {
            this.userDao = userDao;
        }

        /// <summary>
        /// User loading by user login.
        /// </summary>
        /// <param name="login">User login.</param>
        /// <returns>User with given login.</returns>
        public User GetUserByLogin(string login)
        {
            // The session is closed on return, so lazy members of the returned user cannot be
            // loaded afterwards.
            using (var session = NewSession())
            {
                return userDao.GetUserByLogin(login, session);
            }
        }

        /// <summary>
        /// User saving or updating in the database.
        /// </summary>
        /// <param name="user">Instance of user object.</param>

        public void SaveUser(User user)
        {
            // Each save uses a new session and its own transaction; if Commit is not reached,
            // disposing the transaction rolls it back.
            using (var session = NewSession())
            using (var trans = session.BeginTransaction())
            {
                userDao.SaveUser(user, session);
                trans.Commit();
            }
        }

        /// <summary>
        /// All users logins loading.
        /// </summary>
        /// <returns>All users logins in the system.</returns>
        public IList<string> GetAllLogins()
        {
            using (var session = NewSession())
            {
                return userDao.GetAllLogins(session);
            }
        }
        
        /// <summary>
        /// All useres loading.
        /// </summary>
        /// <returns>All users in the database.</returns>
        public IList<User> GetAllUsers()
        {
            using (var session = NewSession())
            {
                return userDao.GetAllUsers(session);
            }
        }
    }
}
