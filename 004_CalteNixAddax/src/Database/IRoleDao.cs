using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Role data access; every call runs in the session the caller supplies.
    /// </summary>
    public interface IRoleDao
    {
        Role GetRoleById(ulong id, ISession session);

        void SaveRole(Role role, ISession session);

        IList<Role> GetAllRoles(ISession session);

        void RemoveRole(Role role, ISession session);
    }
}
