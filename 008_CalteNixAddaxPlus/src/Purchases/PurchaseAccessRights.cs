/*
 * Builds the access-right tree for purchases: a root node with three children for browsing,
 * editing and printing. Every node starts inactive and carries a fixed Identifier. The static
 * child factories can also be called on their own, for example to state the right a button or tab
 * requires, and then return a node with no parent.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.AccessRights;

namespace CalteNix.Addax.Plus.Purchases
{
    /// <summary>
    /// Lista obsługiwanych uprawnień dla zakupów
    /// </summary>
    public class PurchaseAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Drzewo uprawnień dla całej grupy
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The root is created first so that its reference can be passed as Parent to each
            // child before Children is assigned.
            var accessRight = new AccessRight
            {
                Active = false,
                Name = "PurchaseAccessRights",
                Identifier = new Guid("D867FE13-79F8-46B3-BE18-5CBEF4120991"),
                Parent = parent
            };

            // The children are listed in the order browse, edit, print, and each call builds fresh
            // nodes, so two calls to GetGroupAccessRight give separate trees.
            accessRight.Children = new List<AccessRight>
            {
                GetPurchaseBrowseAccessRight(accessRight),
                GetPurchaseEditAccessRight(accessRight),
                GetPurchasePrintAccessRight(accessRight)
            };

            return accessRight;
        }

        /// <summary>
        /// Each call returns a new object, but the Identifier is the same on every call.
        /// </summary>
        public static AccessRight GetPurchaseBrowseAccessRight(AccessRight parent = null)
        {
            return new AccessRight { Active = false, Name = "BrowsePurchase", Identifier = new Guid("FAD30266-241A-4A2C-A3D9-EAF6D999F089"), Parent = parent };
        }

        public static AccessRight GetPurchaseEditAccessRight(AccessRight parent = null)
        {
            return new AccessRight { Active = false, Name = "EditPurchase", Identifier = new Guid("670DE5AA-6713-40E9-8A67-67D96ADA07DB"), Parent = parent };
        }

        public static AccessRight GetPurchasePrintAccessRight(AccessRight parent = null)
        {
            return new AccessRight { Active = false, Name = "PrintPurchase", Identifier = new Guid("4CF9C888-B6A9-499F-A408-494326BA8A2B"), Parent = parent };
        }
    }
}
