using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// A user of the program with login, password hash and roles
    /// </summary>
    [Serializable]
    public class User : Entity
    {
        public const string UserNameProperty = "UserName";
        public const string UserSurnameProperty = "UserSurname";
        public const string UserLoginProperty = "UserLogin";
        public const string UserPasswordProperty = "UserPassword";
        public const string UserRolesProperty = "UserRoles";

        private string userName;
        private string userSurname;
        private string userLogin;
        private string userPassword;
        private IList<Role> userRoles = new List<Role>();

        public virtual string UserName
        {
            get { return userName; }
            set
            {
                if (value == userName) return;
                userName = value;
                RaisePropertyChanged(UserNameProperty);
            }
        }

        public virtual string UserSurname
        {
            get { return userSurname; }
            set
            {
                if (value == userSurname) return;
                userSurname = value;
                RaisePropertyChanged(UserSurnameProperty);
            }
        }

        public virtual string UserLogin
        {
            get { return userLogin; }
            set
            {
                if (value == userLogin) return;
                userLogin = value;
                RaisePropertyChanged(UserLoginProperty);
            }
        }

        public virtual string UserPassword
        {
            get { return userPassword; }
            set
            {
                if (value == userPassword) return;
                userPassword = value;
                RaisePropertyChanged(UserPasswordProperty);
            }
        }

        public virtual IList<Role> UserRoles
        {
            get { return userRoles; }
            set
            {
                userRoles = value;
                RaisePropertyChanged(UserRolesProperty);
            }
        }

        private IList<Guid> combinedAccessRights;

        /// <summary>
        /// The access rights of all the user's roles together; each role keeps them as
        /// semicolon-separated GUIDs in Rules. Not stored.
        /// </summary>
        public virtual IList<Guid> CombinedAccessRights
        {
            get
            {
                if (combinedAccessRights != null) return combinedAccessRights;
                return (UserRoles ?? new List<Role>())
                    .Where(role => role.Rules != null)
                    .SelectMany(role => role.Rules.Split(';'))
                    .Where(rule => !string.IsNullOrEmpty(rule))
                    .Select(rule => new Guid(rule))
                    .Distinct().ToList();
            }
            set { combinedAccessRights = value; }
        }

    }
}

