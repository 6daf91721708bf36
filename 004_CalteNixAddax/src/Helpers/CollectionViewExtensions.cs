/*
 * Refreshes a collection view, first committing any open add or edit on views that support
 * editing, since WPF throws when Refresh is called mid-transaction.
 */
using System.ComponentModel;

namespace CalteNix.Addax.Helpers
{
    public static class CollectionViewExtensions
    {
        public static void SafeRefresh(this ICollectionView collectionView)
        {
            var editableCollectionView = collectionView as IEditableCollectionView;
            // Views that are not editable go straight to the refresh.
            if (editableCollectionView != null)
            {
                if (editableCollectionView.IsAddingNew)
                {
                    editableCollectionView.CommitNew();
                }
                if (editableCollectionView.IsEditingItem)
                {
                    editableCollectionView.CommitEdit();
                }
            }

            collectionView.Refresh();
        }
    }
}
