/*
 * Creates a user whose login, name and surname are all Admin, gives it the role that RoleDao
 * returns for id 0, and saves it through UserDao in the given session.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Roles.Database;
using CalteNix.Addax.Users.Database;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass (Enabled = true, UpgradeNumber = 15)]
	public class Upgrade00015 : MainUpgradeBase
    {
		public override void Execute(ISession session)
		{
			UserDao userDao = new UserDao();

			User admin = new User
			{
				UserLogin = "Admin",
				UserName = "Admin",
				UserSurname = "Admin",
				UserPassword = "",
				UserRoles = new List<Role>()
			};

			admin.UserRoles.Add(new RoleDao().GetRoleById(0, session));
			userDao.SaveUser(admin, session);
		}
    }
}
