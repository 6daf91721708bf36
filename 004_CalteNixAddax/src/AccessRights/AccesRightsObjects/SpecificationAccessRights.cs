using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for specification access and management
    /// </summary>
    public class SpecificationAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to browse the specification data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetSpecificationBrowseAccessRight(AccessRight parent = null)
        {
            // Name matches the BrowseSpecification resource key, and the Guid is this right's
            // fixed identity. Both must stay in step with the rest of the tree.
            return new AccessRight
            {
                Active = false,
                Name = "BrowseSpecification",
                Identifier = new Guid("055DE311-539B-4C41-BFFE-4D1D6C76ECDA"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the specification data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetSpecificationEditAccessRight(AccessRight parent = null)
        {
            // Edit is its own right and does not depend on browse being active.
            return new AccessRight
            {
                Active = false,
                Name = "EditSpecification",
                Identifier = new Guid("858E3D61-D7AF-49B6-B6E1-3442F18C8D7B"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print the specification data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetSpecificationPrintAccessRight(AccessRight parent = null)
        {
            // Print and print duplicate are separate rights, so either one can be granted alone.
            return new AccessRight
            {
                Active = false,
                Name = "PrintSpecification",
                Identifier = new Guid("6C3ED648-8228-4963-AE22-EAA5274FDAB0"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print duplicate the specification data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetSpecificationPrintDuplicateAccessRight(AccessRight parent = null)
        {
            // Name must match the PrintDuplicateSpecification resource key. Otherwise the right
            // shows up without its localized text.
            return new AccessRight
            {
                Active = false,
                Name = "PrintDuplicateSpecification",
                Identifier = new Guid("DCC51CBC-E563-451B-BA7D-13D8B77BE9F4"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding specifications
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The parent node is created first so the children can refer back to it. Every node
            // starts with Active = false.
            var specificationAccessRights = new AccessRight()
            {
                Active = false,
                Name = "SpecificationAccessRights",
                Identifier = new Guid("000B77F9-5E8C-49E8-A5DD-627D57F3D9CD"),
                Parent = parent
            };
            // The children are listed in this order: browse, edit, print, print duplicate. A right
            // built by a static method but left out of this list does not appear in the group.
            specificationAccessRights.Children = new List<AccessRight>()
            {
                GetSpecificationBrowseAccessRight(specificationAccessRights),
                GetSpecificationEditAccessRight(specificationAccessRights),
                GetSpecificationPrintAccessRight(specificationAccessRights),
                GetSpecificationPrintDuplicateAccessRight(specificationAccessRights)
            };
            // The tree returned is new on every call, so marking rights active changes only this
            // instance.
            return specificationAccessRights;
        }
    }
}
