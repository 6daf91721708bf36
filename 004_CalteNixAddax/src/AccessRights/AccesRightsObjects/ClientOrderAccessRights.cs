using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for client order access and management
    /// </summary>
    public class ClientOrderAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to browse the client order data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetClientOrderBrowseAccessRight(AccessRight parent = null)
        {
            // Name is the resource key for the display text in AccessRightsStrings. The Guid must
            // stay the same for this right.
            return new AccessRight
            {
                Active = false,
                Name = "BrowseClientOrder",
                Identifier = new Guid("99AC0141-F7D2-41EF-9835-94E3D11E4E61"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the client order data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetClientOrderEditAccessRight(AccessRight parent = null)
        {
            // Editing is a right of its own, not implied by browse. Either can be active without
            // the other.
            return new AccessRight
            {
                Active = false,
                Name = "EditClientOrder",
                Identifier = new Guid("E3CF56A1-0924-4161-B9C6-19ACFBE6DA63"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print the client order data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetClientOrderPrintAccessRight(AccessRight parent = null)
        {
            // Printing is separate from edit and from duplicate printing. Granting one does not
            // grant the others.
            return new AccessRight
            {
                Active = false,
                Name = "PrintClientOrder",
                Identifier = new Guid("DF4912D6-77A3-4833-B228-37F9DD2A1133"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print duplicate the client order data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetClientOrderPrintDuplicateAccessRight(AccessRight parent = null)
        {
            // Name is the resource key PrintDuplicateClientOrder. Renaming it here without
            // changing the resource breaks the localized label.
            return new AccessRight
            {
                Active = false,
                Name = "PrintDuplicateClientOrder",
                Identifier = new Guid("BEC853D8-93D0-40AB-94D4-C37975185613"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding client orders
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The group node is built first so the children can take it as Parent. All nodes start
            // inactive.
            var clientOrderAccessRights = new AccessRight()
            {
                Active = false,
                Name = "ClientOrderAccessRights",
                Identifier = new Guid("4811DC12-F9C1-4E4E-8F7B-4523F14C5F4A"),
                Parent = parent
            };
            // This list sets the order of the children: browse, edit, print, print duplicate.
            // Adding a right means adding a factory call here as well.
            clientOrderAccessRights.Children = new List<AccessRight>()
            {
                GetClientOrderBrowseAccessRight(clientOrderAccessRights),
                GetClientOrderEditAccessRight(clientOrderAccessRights),
                GetClientOrderPrintAccessRight(clientOrderAccessRights),
                GetClientOrderPrintDuplicateAccessRight(clientOrderAccessRights)
            };
            // Each call returns a new tree with back-links to the parent, so no nodes are shared
            // between calls.
            return clientOrderAccessRights;
        }
    }
}
