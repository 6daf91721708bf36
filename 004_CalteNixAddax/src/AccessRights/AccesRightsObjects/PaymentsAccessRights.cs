using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for payment access and management
    /// </summary>
    public class PaymentsAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to browse the payment data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetPaymentBrowseAccessRight(AccessRight parent = null)
        {
            // Name is the BrowsePayment resource key. The Guid is this right's fixed identity.
            return new AccessRight
            {
                Active = false,
                Name = "BrowsePayment",
                Identifier = new Guid("909DB5A5-6C3E-485E-B69B-C83E16915597"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the payment data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetPaymentEditAccessRight(AccessRight parent = null)
        {
            // Editing payments is separate from deleting them. A user can hold either one without
            // the other.
            return new AccessRight
            {
                Active = false,
                Name = "EditPayment",
                Identifier = new Guid("D148314B-A086-4A1E-8B9D-62EA4A132412"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to delete the payment data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetPaymentDeleteAccessRight(AccessRight parent = null)
        {
            // Delete is its own right, separate from edit.
            return new AccessRight
            {
                Active = false,
                Name = "DeletePayment",
                Identifier = new Guid("51D6C336-0A9B-4509-A27E-4A159B59383F"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print the payment data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetPaymentPrintAccessRight(AccessRight parent = null)
        {
            // Name must match the PrintPayment resource key.
            return new AccessRight
            {
                Active = false,
                Name = "PrintPayment",
                Identifier = new Guid("1010B4FB-3DD5-4F9D-A477-42B3C4664C73"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding payments
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The group Name is PaymentAccessRights, while the class is PaymentsAccessRights. The
            // Name is what must match the resource key.
            var paymentsAccessRights = new AccessRight()
            {
                Active = false,
                Name = "PaymentAccessRights",
                Identifier = new Guid("92C6C6C5-5198-4EDE-9231-3FE61FB7A326"),
                Parent = parent
            };
            // In this list delete comes after print, which differs from the order of the methods
            // above.
            paymentsAccessRights.Children = new List<AccessRight>()
            {
                GetPaymentBrowseAccessRight(paymentsAccessRights),
                GetPaymentEditAccessRight(paymentsAccessRights),
                GetPaymentPrintAccessRight(paymentsAccessRights),
                GetPaymentDeleteAccessRight(paymentsAccessRights)
            };
            // Each call builds a new tree with back-links to the parent, so no nodes are shared.
            return paymentsAccessRights;
        }
    }
}
