/*
 * Edits a role's name and the set of access rights it grants. The constructor builds one root
 * AccessRight with a child from each IAccessRightsGroup, loads every existing role for the
 * duplicate-name check, and starts with a new Role. When an entity is set, its Rules string is
 * split on semicolons and each Guid in it is marked active in the tree. On save, the active leaves
 * are written back into Rules in the same form before the role is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Roles.Views.ViewModels
{
    public class RoleEditorViewModel : EntityViewModel<Role>
    {
        public const string AllAccessRightsProperty = "AllAccessRights";

        private AccessRight allAccessRights;

        private readonly IRoleService roleService;
        /// <summary>
        /// Loaded only once in the constructor, so roles created after the editor opened are
        /// unknown to Validate.
        /// </summary>
        private IList<Role> allRoles;

        public RoleEditorViewModel(IRoleService roleService,
            IEnumerable<IAccessRightsGroup> accessRightsGroups)
        {
            this.roleService = roleService;

            var AllAccess = new AccessRight { Active = false, Name = RoleEditorViewModel.AllAccessRightsProperty };
            
            AllAccess.Children = new List<AccessRight>();

            foreach (var accessRightsGroup in accessRightsGroups)
            {
                AllAccess.Children.Add(accessRightsGroup.GetGroupAccessRight(AllAccess));
            }

            AllAccessRights = AllAccess;

            allRoles = roleService.GetAllRoles();

            CurrentEntity = new Role();
        }

        public override void AfterSetEntityAction()
        {
            foreach (var rule in CurrentEntity.Rules.Split(';'))
            {
                // Empty pieces, such as the one after the trailing semicolon, are skipped. A
                // non-empty piece that is not a Guid makes the Guid constructor throw.
                if (string.IsNullOrEmpty(rule))
                {
                    continue;
                }

                var id = new Guid(rule);

                AllAccessRights.TrySetActive(id);
            }
        }

        public AccessRight AllAccessRights
        {
            get { return allAccessRights; }
            set
            {
                allAccessRights = value;
                RaisePropertyChanged(AllAccessRightsProperty);
            }
        }

        public override bool SaveCommandAction()
        {
            if(!Validate())
                return false;

            var rules = GetRulesFromNode(AllAccessRights);

            CurrentEntity.Rules = rules;

            roleService.SaveRole(CurrentEntity);

            return true;
        }

        /// <summary>
        /// Collects only active leaves, depth first, and an active node that has children adds
        /// nothing itself. For example, two active leaves give "{g1};{g2};" with braces from format
        /// B and a trailing semicolon.
        /// </summary>
        private string GetRulesFromNode(AccessRight accessRight)
        {
            if (accessRight.Children.Count == 0)
            {
                if (accessRight.Active)
                {
                    return accessRight.Identifier.ToString("B") + ";";
                }
                return "";
            }

            var sb = new StringBuilder();
            foreach (var newAccess in accessRight.Children)
            {
                sb.Append(GetRulesFromNode(newAccess));
            }
            return sb.ToString();
        }

        private bool Validate()
        {
            if (string.IsNullOrEmpty(CurrentEntity.Name))
            {
                InteractionHelper.ShowInformationMessage(RolesStrings.RoleNameRequiredWarning);
                return false;
            }

            // Applies only in create mode, so saving an edited role does not collide with its own
            // stored name.
            if (allRoles.Any(ro => ro.Name == CurrentEntity.Name) && InCreateMode)
            {
                InteractionHelper.ShowInformationMessage(RolesStrings.RoleNameExistWarning);
                return false;
            }
            
            return true;
        }
    }
}
