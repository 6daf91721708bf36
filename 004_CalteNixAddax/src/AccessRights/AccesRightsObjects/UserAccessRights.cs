/*
 * Builds a fixed tree of user-management access rights: one group node with three child rights,
 * each with a constant Guid identifier and name and each created inactive. Each static getter
 * returns a new AccessRight on every call, linked to the optional parent it is given.
 * GetGroupAccessRight builds the group node first so it can hand itself to each getter as the
 * parent, and then attaches the results as Children.
 */
using CalteNix.Addax.AccessRights;
using System;
using System.Collections.Generic;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    public class UserAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// The Identifier is a constant, so rights built by separate calls still carry the same
        /// Guid even though the objects differ.
        /// </summary>
        public static AccessRight GetUsersEditAccessRight(AccessRight parent = null)
        {
            return new AccessRight()
            {
                Active = false,
                Name = "UsersEdit",
                Identifier = new Guid("{DAA5C922-670E-4543-90D2-704061C0A6D4}"),
                Parent = parent
            };
        }

        /// <summary>
        /// The stored Name is "UsersView", so any lookup by Name must use that string.
        /// </summary>
        public static AccessRight GetUsersBrowseAccessRight(AccessRight parent = null)
        {
            return new AccessRight()
            {
                Active = false,
                Name = "UsersView",
                Identifier = new Guid("{042411BE-9CF0-4007-925A-1B09C75237B3}"),
                Parent = parent
            };
        }

        public static AccessRight GetUsersCreateAccessRight(AccessRight parent = null)
        {
            return new AccessRight()
            {
                Active = false,
                Name = "UsersCreate",
                Identifier = new Guid("{8BA2D657-26AE-4679-8D35-9FC19F31C172}"),
                Parent = parent
            };
        }

        #region IAccessRightsGroup Members

        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            AccessRight groupAccessRight = new AccessRight()
            {
                Active = false,
                Name = "UserAccessRights",
                Identifier = new Guid("{65D34DCC-4FD2-4A97-9F70-0A94378015D7}"),
                Parent = parent
            };
            // Children is set only after the group exists, because each child needs the group
            // reference as its parent; the order is Edit, Browse, Create.
            groupAccessRight.Children = new List<AccessRight>()
                                            {
                                                GetUsersEditAccessRight(groupAccessRight),
                                                GetUsersBrowseAccessRight(groupAccessRight),
                                                GetUsersCreateAccessRight(groupAccessRight)
                                            };
            return groupAccessRight;
        }

        #endregion

    }

}
