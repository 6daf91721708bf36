using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Users.Entities
{
    /// <summary>
    /// Represents user mapping for NHibernate using FluentNHibernate.
    /// </summary>
    public sealed class UserMapping : EntityMap<User>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UserMapping()
        {
            // Users are stored in USERS, and their roles in the USER_ROLE join table.
            this.Table("USERS");

            //Names
            Map(u => u.UserName);
            Map(u => u.UserSurname);
            Map(u => u.UserLogin);

            //Roles
            HasManyToMany(u => u.UserRoles).Table("USER_ROLE");

            Map(u => u.UserPassword);            
        }

        /// <summary>
        /// New user ids are drawn from this sequence.
        /// </summary>
        public override string getSeqName()
        {
            return "USER_ID_SEQ";
        }
    }
}
