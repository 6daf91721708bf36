// Stand-in for Aga.Controls' TreeNode: one row of a TreeList. Tag is the model object, Nodes its
// child rows (read from the model when first asked for), and IsExpanded shows or hides them.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Aga.Controls.Tree
{
    public class TreeNode : INotifyPropertyChanged
    {
        private readonly TreeList tree;
        private readonly TreeNode parent;
        private ReadOnlyCollection<TreeNode> nodes;
        private bool isExpanded;

        internal TreeNode(TreeList tree, TreeNode parent, object tag)
        {
            this.tree = tree;
            this.parent = parent;
            Tag = tag;
            Level = parent == null ? -1 : parent.Level + 1;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Tag { get; private set; }

        public int Level { get; private set; }

        public bool IsExpandable
        {
            get { return tree.Model.HasChildren(Tag); }
        }

        public bool HasChildren
        {
            get { return Nodes.Count > 0; }
        }

        public ReadOnlyCollection<TreeNode> Nodes
        {
            get
            {
                if (nodes == null)
                {
                    var children = new List<TreeNode>();
                    if (tree.Model.HasChildren(Tag))
                    {
                        foreach (var child in tree.Model.GetChildren(Tag))
                            children.Add(new TreeNode(tree, this, child));
                    }
                    nodes = children.AsReadOnly();
                }
                return nodes;
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (value == isExpanded)
                    return;

                isExpanded = value;
                if (IsShown)
                {
                    if (isExpanded)
                        tree.ShowChildren(this);
                    else
                        tree.HideChildren(this);
                }

                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("IsExpanded"));
            }
        }

        // A row is listed when every node above it is expanded.
        internal bool IsShown
        {
            get { return parent == null || parent.parent == null || (parent.isExpanded && parent.IsShown); }
        }

        internal void AddShownDescendants(IList<TreeNode> rows)
        {
            foreach (var child in Nodes)
            {
                rows.Add(child);
                if (child.isExpanded)
                    child.AddShownDescendants(rows);
            }
        }
    }
}
