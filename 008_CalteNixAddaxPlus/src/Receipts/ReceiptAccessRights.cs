using CalteNix.Addax.AccessRights;
using System;
using System.Collections.Generic;

namespace CalteNix.Addax.Plus.Receipts
{
    /// <summary>
    /// Receipt access rights
    /// </summary>
    public class ReceiptAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Gets the receipt browse access right.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public static AccessRight GetReceiptBrowseAccessRight(AccessRight parent = null)
        {
            // Each call returns a new object, so rights are matched by the fixed Identifier rather
            // than by reference; the GUID must not change once rights are stored.
            return new AccessRight()
            {
                Active = false,
                Name = "BrowseReceipt",
                Identifier = new Guid("F4CEE85B-9113-474B-A771-222D8559EEC0"),
                Parent = parent
            };
        }

        /// <summary>
        /// Gets the receipt edit access right.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public static AccessRight GetReceiptEditAccessRight(AccessRight parent = null)
        {
            // Required by save, save as, delete and print invoice in both receipt editors.
            return new AccessRight()
            {
                Active = false,
                Name = "EditReceipt",
                Identifier = new Guid("68C46109-2F4E-485B-A6E0-803B0F4EC87E"),
                Parent = parent
            };
        }

        /// <summary>
        /// Gets the receipt print access right.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public static AccessRight GetReceiptPrintAccessRight(AccessRight parent = null)
        {
            // Required by print and, together with the edit right, by print invoice.
            return new AccessRight()
            {
                Active = false,
                Name = "PrintReceipt",
                Identifier = new Guid("8A235AB5-B626-4B35-92BB-8F6AEC4C8BAD"),
                Parent = parent
            };
        }

        /// <summary>
        /// Gets the receipt fiscal print access right.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public static AccessRight GetReceiptFiscalPrintAccessRight(AccessRight parent = null)
        {
            // Not assigned to any button in the receipt editors, but listed as a child of the
            // group.
            return new AccessRight()
            {
                Active = false,
                Name = "FiscalPrintReceipt",
                Identifier = new Guid("D61D12B8-ADA8-416A-97EF-AB95207E8E35"),
                Parent = parent
            };
        }
        /// <summary>
        /// Creates required patterns and group of access rights.
        /// This method is invoked once while plug-ins are loading. 
        /// In this method description is given used to authenticate user if he has required access rights. 
        /// </summary>
        /// <param name="parent">Data Access Operation.</param>
        /// <returns>Group access right.</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // Every right here starts inactive, so it grants nothing until activated.
            AccessRight groupAccessRight = new AccessRight()
            {
                Active = false,
                Name = "ReceiptAccessRights",
                Identifier = new Guid("C77881E3-C81F-4345-BB8A-1CA4F0F10441"),
                Parent = parent
            };
            // Each child gets the group as its Parent, so the tree links both ways; a new receipt
            // right must be added here to belong to the group.
            groupAccessRight.Children = new List<AccessRight>
            {
                GetReceiptBrowseAccessRight(groupAccessRight),
                GetReceiptEditAccessRight(groupAccessRight),
                GetReceiptPrintAccessRight(groupAccessRight),
                GetReceiptFiscalPrintAccessRight(groupAccessRight)
            };
            return groupAccessRight;
        }
    }
}
