/*
 * Builds the stock-documents access-right tree: GetGroupAccessRight creates the group node and
 * attaches four child rights. Their static factories are also called on their own, for example by
 * the stock documents view to gate its buttons. Each call allocates new AccessRight objects with
 * Active set to false, so rights from separate calls are distinct objects that carry the same
 * fixed Identifier Guid.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.AccessRights;

namespace CalteNix.Addax.Plus.StockDocuments
{
    /// <summary>
    /// Zbiór uprawnień do elementów dokumentów magazynowych
    /// </summary>
    class StockDocumentsAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// When called with no argument, as the stock documents view does, the returned right has a
        /// null Parent and stands outside the group tree.
        /// </summary>
        public static AccessRight GetStockDocumentsBrowseAccessRight(AccessRight parent = null)
        {
            return new AccessRight()
            { 
                Active = false, Name = "BrowseStockDocuments", Identifier = new Guid("B261AF64-8B47-4289-991B-3D2EB3E28BFF"),
                Parent = parent
            };
        }
        public static AccessRight GetStockDocumentsEditAccessRight(AccessRight parent = null)
        {
            return new AccessRight() 
            { 
                Active = false, Name = "EditStockDocuments", Identifier = new Guid("4B29834C-10FA-4CFD-9CAB-A0295130ADE4"),
                Parent = parent
            };
        }
        public static AccessRight GetStockDocumentsPrintAccessRight(AccessRight parent = null)
        {
            return new AccessRight()
            {
                Active = false, Name = "PrintStockDocuments", Identifier = new Guid("F0FB8478-F98A-4AB2-8502-DF084F19F86F"),
                Parent = parent
            };
        }
        public static AccessRight GetStockDocumentsPrintDuplicateAccessRight(AccessRight parent = null)
        {
            return new AccessRight()
            {
                Active = false,
                Name = "PrintDuplicateStockDocuments",
                Identifier = new Guid("4900E977-E284-4EEE-AFBB-322B29C4E748"),
                Parent = parent
            };
        }
        

        #region IAccessRightsGroup Members

        /// <summary>
        /// The parent argument lets this group be nested under another node. It defaults to null,
        /// which makes the group a root.
        /// </summary>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            AccessRight result = new AccessRight() 
            { 
                Active = false, Name = "StockDocumentsAccessRights",
                Identifier = new Guid("047015F2-DBB3-4454-989B-D7346173207F"),
                Parent = parent
            };
            // Children are built after result exists because each child takes result as its
            // Parent, giving a two-way link between the group and its four rights.
            result.Children = new List<AccessRight>() 
            {
                GetStockDocumentsBrowseAccessRight(result),
                GetStockDocumentsEditAccessRight(result),
                GetStockDocumentsPrintAccessRight(result),
                GetStockDocumentsPrintDuplicateAccessRight(result)
            };
            return result;
        }

        #endregion
    }
}
