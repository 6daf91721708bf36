using System;
using System.Collections.Generic;
using log4net;

namespace CalteNix.Addax.AccessRights.AccesRightsObjects
{
    /// <summary>
    /// Rights for menu operations
    /// </summary>
    public class MenuAccessRights : IAccessRightsGroup
    {
        /// <summary>
        /// Right for getting access to create backup
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetCreateBackupAccessRight(AccessRight parent = null)
        {
            // These menu rights are flat children of the menu group, and none of them depends on
            // another.
            return new AccessRight
            {
                Active = false,
                Name = "CreateBackup",
                Identifier = new Guid("91539EE3-8FCD-467D-AF3F-6E0623B45839"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to user management
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetUserManagementAccessRight(AccessRight parent = null)
        {
            // The user management right sits under the menu group. Its Name is the UserManagement
            // resource key.
            return new AccessRight
            {
                Active = false,
                Name = "UserManagement",
                Identifier = new Guid("1CA5286F-4313-4F82-BDED-46948910AF44"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to import backup
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetImportBackupAccessRight(AccessRight parent = null)
        {
            // Importing a backup is a separate right from creating one. Granting CreateBackup does
            // not allow ImportBackup.
            return new AccessRight
            {
                Active = false,
                Name = "ImportBackup",
                Identifier = new Guid("A02C4CBA-0B58-470C-BA1D-5AC305D9B131"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to program configuration
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetProgramConfigurationAccessRight(AccessRight parent = null)
        {
            // Name must match the ProgramConfiguration resource key, and the Guid is this right's
            // fixed identity.
            return new AccessRight
            {
                Active = false,
                Name = "ProgramConfiguration",
                Identifier = new Guid("6CD5A8B4-2546-4093-8CB0-05E6CC6497EC"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to import contractors
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetImportContractorsAccessRight(AccessRight parent = null)
        {
            // Name is the ImportContractors resource key. Changing it without the resource loses
            // the localized label.
            return new AccessRight
            {
                Active = false,
                Name = "ImportContractors",
                Identifier = new Guid("E50046FB-B074-449B-BC23-7A57F7E2F718"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to import offer
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetImportOfferAccessRight(AccessRight parent = null)
        {
            // Importing offers belongs to this menu group, not to OffersAccessRights. Its Guid is
            // unrelated to the offer rights.
            return new AccessRight
            {
                Active = false,
                Name = "ImportOffer",
                Identifier = new Guid("FD87FF78-C928-429E-8EB0-458E9CF03A07"),
                Parent = parent
            };
        }

        /// <summary>
        /// Right for getting access to create summary
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public static AccessRight GetCreateSummaryAccessRight(AccessRight parent = null)
        {
            // The method is called CreateSummary, but Name is DocumentsSummary. The Name is what
            // must match the resource key, not the method name.
            return new AccessRight
            {
                Active = false,
                Name = "DocumentsSummary",
                Identifier = new Guid("428DCAF8-DB8C-43D8-890A-B32F506C5E32"),
                Parent = parent
            };
        }

        /// <summary>
        /// Get the information about all rights regarding the menu
        /// </summary>
        /// <param name="parent">parent</param>
        /// <returns>access right</returns>
        public AccessRight GetGroupAccessRight(AccessRight parent = null)
        {
            // The group node is created first so that all seven children can point to it. Every
            // node starts inactive.
            AccessRight allMenuAccessRights = new AccessRight()
            {
                Active = false,
                Name = "MenuAccessRights",
                Identifier = new Guid("D5B6B30B-5F40-4944-9583-3C21FBDD7B84"),
                Parent = parent
            };
            // The children order does not follow the order of the methods above: import backup
            // comes second and user management third. A method that is not called here does not
            // appear in the group.
            allMenuAccessRights.Children = new List<AccessRight>()
            {
                GetCreateBackupAccessRight(allMenuAccessRights),
                GetImportBackupAccessRight(allMenuAccessRights),
                GetUserManagementAccessRight(allMenuAccessRights),
                GetProgramConfigurationAccessRight(allMenuAccessRights),
                GetImportContractorsAccessRight(allMenuAccessRights),
                GetImportOfferAccessRight(allMenuAccessRights),
                GetCreateSummaryAccessRight(allMenuAccessRights)
            };
            // Each call builds a new menu tree, so nothing is shared between callers.
            return allMenuAccessRights;
        }
    }
}
