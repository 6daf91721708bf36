using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for client access and management
    /// </summary>
    public class ClientsAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to browse the client data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetClientBrowseAccessRight(AccessRight parent = null)
        {
            // The Name doubles as the key into AccessRightsStrings, so it has to match an entry
            // there exactly. The Guid stays fixed because it identifies this right apart from the
            // display text.
            return new AccessRight
            {
                Active = false,
                Name = "BrowseClient",
                Identifier = new Guid("DF90D809-23BC-4DBD-9AAD-D828E182C686"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the client data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetClientEditAccessRight(AccessRight parent = null)
        {
            return new AccessRight
            {
                Active = false,
                Name = "EditClient",
                Identifier = new Guid("9BDAC8FF-CCB9-4F9B-AF27-E749ADBE970D"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding clients
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // Every right starts inactive. Nothing in this factory grants access, so the caller
            // has to turn rights on.
            AccessRight allClientAccessRights = new AccessRight()
            {
                Active = false,
                Name = "ClientsAccessRights",
                Identifier = new Guid("446CE704-2001-4269-82C2-B5074D668C2F"),
                Parent = parent
            };
            // The group node is created first so that each child can receive it as Parent. That
            // gives a two-way link: the children point to this node and this node lists them.
            allClientAccessRights.Children = new List<AccessRight>()
            {
                GetClientBrowseAccessRight(allClientAccessRights),
                GetClientEditAccessRight(allClientAccessRights)
            };
            // Each call builds a new tree. Changing Active on one tree leaves trees from other
            // calls untouched.
            return allClientAccessRights;
        }
    }
}
