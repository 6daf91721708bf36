/*
 * Lets the Up and Down keys in a DataGrid commit the current edit, move the selection one row and
 * scroll the new row into view. The behavior hooks PreviewKeyDown as soon as it is attached.
 */
namespace CalteNix.Addax.Views.Behaviors
{
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Interactivity;

    public class MoveRowOnArrowBehaviour : Behavior<DataGrid>
    {
        protected override void OnAttached()
        {
            AssociatedObject.PreviewKeyDown += PreviewKeyDown;
        }

        void PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (AssociatedObject == null)
                return;

            // The bounds checks keep SelectedIndex between 0 and Items.Count - 1, so Down on the
            // last row and Up on the first do nothing here.
            if (e.Key == Key.Down && AssociatedObject.SelectedIndex < AssociatedObject.Items.Count - 1)
            {
                AssociatedObject.CommitEdit();
                AssociatedObject.SelectedIndex++;
                AssociatedObject.ScrollIntoView(AssociatedObject.SelectedItem);
            }
            else if (e.Key == Key.Up && AssociatedObject.SelectedIndex > 0)
            {
                AssociatedObject.CommitEdit();
                AssociatedObject.SelectedIndex--;
                AssociatedObject.ScrollIntoView(AssociatedObject.SelectedItem);
            }
        }
    }
}
