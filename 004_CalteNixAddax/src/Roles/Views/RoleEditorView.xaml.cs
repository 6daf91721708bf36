/*
 * Builds the role editor window around a view model. It sets the view model as DataContext, shows
 * its access-right tree fully expanded, and puts save and cancel buttons into the RulePanel
 * region. The save button is tied to the roles-edit access right, while the cancel button gets an
 * empty access-right array.
 */
using System.Windows;
using System.Windows.Controls;
using Aga.Controls.Tree;
using CalteNix.Addax.AccessRights;
using AccesRightsObjects = CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Roles.Views.ViewModels;

namespace CalteNix.Addax.Roles.Views
{
    /// <summary>
    /// Interaction logic for RoleEditorView.xaml
    /// </summary>
    public partial class RoleEditorView : AdvancedWindow
    {
        public RoleEditorView(RoleEditorViewModel viewModel)
        {
            InitializeComponent();
            
            DataContext = viewModel;

            Tree.Model = viewModel.AllAccessRights;
            
            foreach (var node in Tree.Nodes)
            {
                ExpandAddNodes(node);
            }

            var baseButtonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            // This key is the one that both button registrations below pass as their region name.
            registeredStackPanels.Add("RulePanel", RulePanel);
            
            RegisterButtonInRegion("RulePanel", "SaveCommand", InterfaceTools.SharedStrings.Save, baseButtonStyle,
                new[] { AccesRightsObjects.RolesAccessRights.GetRolesEditAccessRight() });

            // An empty AccessRight array is passed here, while save above passes the roles-edit
            // right.
            RegisterButtonInRegion("RulePanel", "CancelCommand", InterfaceTools.SharedStrings.Cancel, baseButtonStyle,
            new AccessRight[]{});
            
        }

        /// <summary>
        /// Recursively expands a node when it reports itself as expandable. It only descends into
        /// children that have children of their own, so leaf nodes are never visited.
        /// </summary>
        private void ExpandAddNodes(TreeNode node)
        {
            if(node.IsExpandable)
                node.IsExpanded = true;

            foreach (var childNode in node.Nodes)
            {
                if (childNode.HasChildren)
                    ExpandAddNodes(childNode);
            }
        }
    }
}
