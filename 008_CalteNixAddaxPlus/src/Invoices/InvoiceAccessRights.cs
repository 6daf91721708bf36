/*
 * Builds the access-right tree for invoices: a group node with four child rights for browsing,
 * editing, printing and printing duplicates. Every node is a new AccessRight that starts inactive
 * and has a fixed Guid identifier. Each call therefore returns fresh objects, while the
 * identifiers stay the same across calls.
 */
namespace CalteNix.Addax.Plus.Invoices {
    using System;
    using System.Collections.Generic;
    using CalteNix.Addax.AccessRights;

    public class InvoiceAccessRights : IAccessRightsGroup {

        /// <summary>
        /// Each static factory can also be called on its own. The optional parent is stored as
        /// given, and null leaves the right without a parent.
        /// </summary>
        public static AccessRight GetInvoiceBrowseAccessRight(AccessRight parent = null) {
            return new AccessRight {
                Active = false,
                Name = "BrowseInvoice",
                Identifier = new Guid("789022A6-5B95-4986-A0B8-0CBC3BDC498A"),
                Parent = parent,
            };
        }

        public static AccessRight GetInvoiceEditAccessRight(AccessRight parent = null) {
            return new AccessRight {
                Active = false,
                Name = "EditInvoice",
                Identifier = new Guid("88B48733-A8CB-456E-984E-09F1BA6CC9B4"),
                Parent = parent,
            };
        }

        public static AccessRight GetInvoicePrintAccessRight(AccessRight parent = null) {
            return new AccessRight {
                Active = false,
                Name = "PrintInvoice",
                Identifier = new Guid("5202B6E9-56DB-4774-9381-AFDC75C921F3"),
                Parent = parent,
            };
        }

        public static AccessRight GetInvoicePrintDuplicateAccessRight(AccessRight parent = null) {
            return new AccessRight {
                Active = false,
                Name = "PrintDuplicateInvoice",
                Identifier = new Guid("BA0B525E-3A6C-4A92-8D91-F35A103001D1"),
                Parent = parent,
            };
        }

        public AccessRight GetGroupAccessRight(AccessRight parent = null) {
            var group = new AccessRight {
                Active = false,
                Name = "InvoiceAccessRights",
                Identifier = new Guid("1968FD28-E877-403F-9A3C-BCB66554BA3C"),
                Parent = parent,
            };
            // The children are created after the group so each can point back to it, which links
            // the nodes in both directions. The order here is the order of the Children list.
            group.Children = new List<AccessRight> { GetInvoiceBrowseAccessRight(group), 
                                                     GetInvoiceEditAccessRight(group),
                                                     GetInvoicePrintAccessRight(group),
                                                     GetInvoicePrintDuplicateAccessRight(group), };
            return group;
        }
    }
}
