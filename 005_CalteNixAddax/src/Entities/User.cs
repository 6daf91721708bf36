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

        /// <summary>
        /// Checks a typed password against UserPassword, which holds Base64(hash) followed by
        /// Base64(salt), 28 characters each, as the first login stores it (PBKDF2, 20 bytes).
        /// </summary>
        public virtual bool PasswordEquals(string password)
        {
            if (string.IsNullOrEmpty(UserPassword) || UserPassword.Length != 56) return false;

            byte[] salt = Convert.FromBase64String(UserPassword.Substring(28));
            using (var pbkdf2 = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt))
            {
                return Convert.ToBase64String(pbkdf2.GetBytes(20)) == UserPassword.Substring(0, 28);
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

        /// <summary>
        /// The roles (and the rights drawn from them) are left out: they load lazily, and the
        /// documents that the backup import compares fetch their user without them.
        /// </summary>
        protected override bool IsBusinessCompared(System.Reflection.PropertyInfo property)
        {
            return property.Name != UserRolesProperty && property.Name != nameof(CombinedAccessRights);
        }

    }
}

