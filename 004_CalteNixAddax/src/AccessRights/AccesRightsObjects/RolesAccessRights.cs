using CalteNix.Addax.AccessRights;
using System;
using System.Collections.Generic;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Builds the role permission group: one group node with an edit and an assign right beneath
    /// it.
    /// </summary>
    public class RolesAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Provides access rights object for role edit capabilities.
        /// </summary>
        /// <param name="parent">Parent of access right object. Your should by default leave null value.</param>
        /// <returns><see cref="AccessRight"/> object with granted privilages.</returns>
        public static AccessRight GetRolesEditAccessRight(AccessRight parent = null)
        {
            // Every right starts inactive. The fixed identifier, not the name, is what stays
            // stable across calls, since each call returns a new object.
            return new AccessRight()
            {
                Active = false,
                Name = "RolesEdit",
                Identifier = new Guid("{28F5C687-CA84-46E7-87E5-6E0E192F7E9B}"),
                Parent = parent
            };
        }

        /// <summary>
        /// Provides access rights object for role element assign capabilities.
        /// </summary>
        /// <param name="parent">Parent of access right object. Your should by default leave null value.</param>
        /// <returns><see cref="AccessRight"/> object with granted privilages.</returns>
        public static AccessRight GetRolesAssignAccessRight(AccessRight parent = null)
        {
            return new AccessRight()
            {
                Active = false,
                Name = "RolesAssign",
                Identifier = new Guid("{F97FC657-7E8D-444D-8994-01322D6DCC58}"),
                Parent = parent
            };
        }

        /// <summary>
        /// Returns overall access rights for role group.
        /// </summary>
        /// <param name="parent">Optional access right group parent value. Leave it null by default.</param>
        /// <returns><see cref="AccessRight"/> list contains overall group access right.</returns>
        #region IAccessRightsGroup Members

        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The group object is created first so that both children can point back to this same
            // instance as their parent.
            AccessRight groupAccessRight = new AccessRight()
                                            { Active = false,
                                              Name = "RolesAccessRights",
                                              Identifier = new Guid("{27FC28CF-47B5-4502-98A6-6D9323AD3A34}"),
                                              Parent = parent};
            // Children are set after construction because they need the finished group reference.
            // Each call builds a fresh tree, so changing one tree never touches another.
            groupAccessRight.Children = new List<AccessRight>()
                                            {
                                                GetRolesEditAccessRight(groupAccessRight),
                                                GetRolesAssignAccessRight(groupAccessRight)
                                            };
            // The caller's parent, or null when omitted, sits above the group node, giving a
            // three-level tree when a parent is passed.
            return groupAccessRight;
        }

        #endregion

    }
}
