using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for offer access and management
    /// </summary>
    public class OffersAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to browse the offer data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetOfferBrowseAccessRight(AccessRight parent = null)
        {
            // Name is BrowseOfferItem, not BrowseOffer, because it has to match the resource key
            // exactly.
            return new AccessRight
            {
                Active = false,
                Name = "BrowseOfferItem",
                Identifier = new Guid("AC13D9B6-7B8A-4A94-8307-693E99EE1661"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the offer data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetOfferEditAccessRight(AccessRight parent = null)
        {
            // Edit is its own right and does not imply create or browse.
            return new AccessRight
            {
                Active = false,
                Name = "EditOfferItem",
                Identifier = new Guid("75330E0C-7049-4E04-845E-7D7DA3374C52"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to create the offer data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetOfferCreateAccessRight(AccessRight parent = null)
        {
            // Offers have a create right but no print right. Create and edit are granted
            // separately.
            return new AccessRight
            {
                Active = false,
                Name = "CreateOfferItem",
                Identifier = new Guid("1A433E55-5DFF-420F-94FC-C6D98A91A0A0"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding offers
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The parent node is built first so the children get a back-link to it. All nodes
            // start inactive.
            var offerAccessRights = new AccessRight()
            {
                Active = false,
                Name = "OffersAccessRights",
                Identifier = new Guid("7533F0B6-B5A3-4C27-90CE-BBEA5B37E8B2"),
                Parent = parent
            };
            // This list holds the three offer rights in the order browse, edit, create.
            offerAccessRights.Children = new List<AccessRight>()
            {
                GetOfferBrowseAccessRight(offerAccessRights),
                GetOfferEditAccessRight(offerAccessRights),
                GetOfferCreateAccessRight(offerAccessRights)
            };
            // Each call returns a new tree, so setting Active affects only this instance.
            return offerAccessRights;
        }
    }
}
