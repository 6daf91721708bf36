/*
 * Gives role operations that take no session parameter, by opening a new session from ServiceBase
 * for each call and passing it to the injected DAO. Reads run without a transaction, while saves
 * and removals run inside one that is committed before the session is disposed. Any Role returned
 * by a read comes from a session that is already closed when the method returns.
 */
using System.Collections.Generic;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using NHibernate;

namespace CalteNix.Addax.Roles.Database
{
    class RoleService : ServiceBase, IRoleService
    {
        private readonly IRoleDao roleDao;

        public RoleService(ISessionFactory sessionFactory, IRoleDao roleDao) : base(sessionFactory)
        {
            this.roleDao = roleDao;
        }

        public Role GetRoleById(ulong id)
        {
            using (var session = NewSession())
            {
                var result = roleDao.GetRoleById(id, session);

                return result;
            }
        }

        public void SaveRole(Role role)
        {
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    roleDao.SaveRole(role, session);

                    // If the DAO call throws, Commit is skipped and disposing the uncommitted
                    // transaction rolls it back.
                    tx.Commit();
                }
            }
        }

        public IList<Role> GetAllRoles()
        {
            using (var session = NewSession())
            {
                var result = roleDao.GetAllRoles(session);

                return result;
            }
        }

        public void RemoveRole(Role role)
        {
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    roleDao.RemoveRole(role, session);

                    tx.Commit();
                }
            }
        }
    }
}
