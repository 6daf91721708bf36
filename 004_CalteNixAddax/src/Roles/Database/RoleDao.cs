/*
 * Role reads and writes that run on a session the caller supplies, so the caller controls the
 * session's lifetime and any transaction around it, as RoleService does.
 */
using System.Collections.Generic;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using NHibernate;
using System.Linq;

namespace CalteNix.Addax.Roles.Database
{
    public class RoleDao : IRoleDao
    {
        public Role GetRoleById(ulong id, ISession session)
        {
            // NHibernate's SingleOrDefault returns null when no role has this id, and throws when
            // more than one row matches.
            var result = session.QueryOver<Role>()
                .Where(pl => pl.Id == id)
                .SingleOrDefault();
            return result;
        }

        public void SaveRole(Role role, ISession session)
        {
            // SaveOrUpdate inserts a transient role and updates a persistent one; the SQL is only
            // sent when the session flushes, such as when a transaction commits.
            session.SaveOrUpdate(role);
        }

        public IList<Role> GetAllRoles(ISession session)
        {
            var result = session.QueryOver<Role>()
                    .List();

            return result;
        }

        public void RemoveRole(Role role, ISession session)
        {
            session.Delete(role);
        }
    }
}
