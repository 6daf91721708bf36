/*
 * Looks up a Role by ulong id, saves a role, lists all roles and removes a given Role object.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IRoleService
    {
        Role GetRoleById(ulong id);

       void SaveRole(Role role);
        
       IList<Role> GetAllRoles();

        void RemoveRole(Role role);
    }
}
