using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// User data access; every call runs in the session the caller supplies.
    /// </summary>
    public interface IUserDao
    {
        User GetUserByLogin(string login, ISession session);

        void SaveUser(User user, ISession session);

        IList<User> GetAllUsers(ISession session);

        IList<string> GetAllLogins(ISession session);

        User GetByUnique(string userName, string userSurname, string userLogin, ISession session);
    }
}
