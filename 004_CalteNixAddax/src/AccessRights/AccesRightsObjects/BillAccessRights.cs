using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for bill access and management
    /// </summary>
    public class BillAccessRights : IAccessRightsGroup
    {
        #region BillRights

        /// <summary>
        /// Right for getting access to browse the bill data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetBillBrowseAccessRight(AccessRight parent = null)
        {
            // Name is the BrowseBill resource key. The Guid is this right's fixed identity and
            // must not change.
            return new AccessRight
            {
                Active = false,
                Name = "BrowseBill",
                Identifier = new Guid("16185DB0-C169-4A68-8042-40BA324F3647"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the bill data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetBillEditAccessRight(AccessRight parent = null)
        {
            // Edit is separate from browse and print, and each is granted on its own.
            return new AccessRight
            {
                Active = false,
                Name = "EditBill",
                Identifier = new Guid("8B5475F5-20A1-451D-97E1-F92726013F6A"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print the bill data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetBillPrintAccessRight(AccessRight parent = null)
        {
            // Printing a bill and printing a duplicate are separate rights. Having print does not
            // allow a duplicate.
            return new AccessRight
            {
                Active = false,
                Name = "PrintBill",
                Identifier = new Guid("59CF91A3-1BF4-46D7-BA42-CFC46970D534"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print duplicate the bill data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetBillPrintDuplicateAccessRight(AccessRight parent = null)
        {
            // Name must match the PrintDuplicateBill resource key. Otherwise the localized label
            // is lost.
            return new AccessRight
            {
                Active = false,
                Name = "PrintDuplicateBill",
                Identifier = new Guid("85897539-A8A1-4588-9F04-254F981A39D8"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding bills
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The group node is created first so its children can refer to it as Parent. Every
            // node starts inactive.
            var billAccessRights = new AccessRight()
            {
                Active = false,
                Name = "BillAccessRights",
                Identifier = new Guid("50F8EFCB-35BB-49DD-BE08-AAEEF5AEEE05"),
                Parent = parent
            };
            // This list holds the four bill rights in the order browse, edit, print, print
            // duplicate.
            billAccessRights.Children = new List<AccessRight>()
            {
                GetBillBrowseAccessRight(billAccessRights),
                GetBillEditAccessRight(billAccessRights),
                GetBillPrintAccessRight(billAccessRights),
                GetBillPrintDuplicateAccessRight(billAccessRights)
            };
            // Each call returns a new tree, so marking rights active on it does not affect other
            // callers.
            return billAccessRights;
        }

        #endregion
    }
}
