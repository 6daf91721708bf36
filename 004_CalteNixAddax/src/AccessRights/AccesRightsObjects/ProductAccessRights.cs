using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for product access and management
    /// </summary>
    public class ProductAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to browse the product data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetProductBrowseAccessRight(AccessRight parent = null)
        {
            // Name is the BrowseProduct resource key, and the Guid must stay fixed for this right.
            return new AccessRight
            {
                Active = false,
                Name = "BrowseProduct",
                Identifier = new Guid("1EDC466E-CC4E-4A80-B332-3A6A4AC7DB17"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the product data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetProductEditAccessRight(AccessRight parent = null)
        {
            // Products have only browse and edit rights, and each is granted on its own.
            return new AccessRight
            {
                Active = false,
                Name = "EditProduct",
                Identifier = new Guid("FC7BDA9C-7DA8-4D3B-82E4-BDD1E70682BC"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding products
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The group Name is ProductsAccessRights, while the class is ProductAccessRights. The
            // key must match the resource name. The parent node is built before its children.
            AccessRight allProductAccessRights = new AccessRight()
            {
                Active = false,
                Name = "ProductsAccessRights",
                Identifier = new Guid("E2F7B6C1-8BA3-4057-B55F-F384A3B24E43"),
                Parent = parent
            };
            // Both children take this node as Parent, so they link back to the group.
            allProductAccessRights.Children = new List<AccessRight>()
            {
                GetProductBrowseAccessRight(allProductAccessRights),
                GetProductEditAccessRight(allProductAccessRights)
            };
            // Each call returns a new tree, so changes to Active stay within this instance.
            return allProductAccessRights;
        }
    }
}
