using System.Collections;
using Aga.Controls.Tree;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Config.Views
{
    /// <summary>
    /// Lets the TreeList show a settings tree: the items below a node are its children, and
    /// below the top (null) those of the root node.
    /// </summary>
    public class ConfigTreeModel : ITreeModel
    {
        private readonly ConfigNode root;

        public ConfigTreeModel(ConfigNode root)
        {
            this.root = root;
        }

        public IEnumerable GetChildren(object parent)
        {
            return ((ConfigNode)parent ?? root).Children;
        }

        public bool HasChildren(object parent)
        {
            return ((ConfigNode)parent ?? root).Children.Count > 0;
        }
    }
}
