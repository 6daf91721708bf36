// Stand-in for Aga.Controls' ITreeModel: the hierarchy a TreeList shows. A null parent stands for
// the (hidden) root, whose children are the top-level rows.
using System.Collections;

namespace Aga.Controls.Tree
{
    public interface ITreeModel
    {
        IEnumerable GetChildren(object parent);

        bool HasChildren(object parent);
    }
}
