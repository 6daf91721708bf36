using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for label access and management
    /// </summary>
    public class LabelsAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to browse the label data
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetLabelBrowseAccessRight(AccessRight parent = null)
        {
            // Name is the BrowseLabel resource key. The Guid must not change, or the right loses
            // its identity.
            return new AccessRight
            {
                Active = false,
                Name = "BrowseLabel",
                Identifier = new Guid("1BE7FD87-5AF4-4355-97E4-1AE809F62AA3"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to edit the label data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetLabelEditAccessRight(AccessRight parent = null)
        {
            // Edit is a separate right from browse, and each is granted on its own.
            return new AccessRight
            {
                Active = false,
                Name = "EditLabel",
                Identifier = new Guid("8FC7BB27-BD69-40E6-9681-9922E4F3452D"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to print the label data
        /// </summary>
        /// <param name="parent">parent right</param>
        /// <returns>access right</returns>
        public static AccessRight GetLabelPrintAccessRight(AccessRight parent = null)
        {
            // Labels have a print right but no print duplicate right, unlike client orders,
            // specifications and bills.
            return new AccessRight
            {
                Active = false,
                Name = "PrintLabel",
                Identifier = new Guid("6E072E88-6B7E-4C20-B6F0-C134BEAC5B92"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding labels
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The group is built before its children so they can take it as Parent. All nodes
            // start inactive.
            var labelsAccessRights = new AccessRight()
            {
                Active = false,
                Name = "LabelsAccessRights",
                Identifier = new Guid("B0E590C3-A0CE-4324-B6B3-6008A7E1B6F6"),
                Parent = parent
            };
            // This list holds the three label rights in the order browse, edit, print.
            labelsAccessRights.Children = new List<AccessRight>()
            {
                GetLabelBrowseAccessRight(labelsAccessRights),
                GetLabelEditAccessRight(labelsAccessRights),
                GetLabelPrintAccessRight(labelsAccessRights)
            };
            // Each call returns a separate tree, so changing Active here does not affect trees
            // from other calls.
            return labelsAccessRights;
        }
    }
}
