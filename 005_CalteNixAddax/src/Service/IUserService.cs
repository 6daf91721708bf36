/*
 * User lookup by login and saving, plus lists of all logins or all User objects.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IUserService
    {
       User GetUserByLogin(String login);

       void SaveUser(User user);
        
       IList<String> GetAllLogins();

       IList<User> GetAllUsers();
    }
}
