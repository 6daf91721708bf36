/*
 * Moves the item this thumb is bound to around a Canvas while the thumb is dragged. When a drag
 * starts, the DataContext is read as a ContentControl and that item's RotateTransform, if it has
 * one, is cached. Each drag delta is then passed through the cached transform and added to the
 * item's Canvas.Left and Canvas.Top.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace CalteNix.Addax.PlantsManagement.Styles
{
    public class MoveThumb : Thumb
    {
        private RotateTransform rotateTransform;
        private ContentControl designerItem;

        public MoveThumb()
        {
            DragStarted += new DragStartedEventHandler(this.MoveThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(this.MoveThumb_DragDelta);
        }

        private void MoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            designerItem = this.DataContext as ContentControl;

            if (designerItem != null)
            {
                rotateTransform = designerItem.RenderTransform as RotateTransform;
            }
        }

        private void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (designerItem != null)
            {
                // With no RotateTransform on the item, the raw mouse delta is applied unchanged.
                Point dragDeltaVector = new Point(e.HorizontalChange, e.VerticalChange);

                if (rotateTransform != null)
                {
                    dragDeltaVector = rotateTransform.Transform(dragDeltaVector);
                }
                
                // The item needs Canvas.Left and Canvas.Top set before the drag starts. Their
                // default is NaN, and NaN plus any delta stays NaN.
                Canvas.SetLeft(designerItem, Canvas.GetLeft(designerItem) + dragDeltaVector.X);
                Canvas.SetTop(designerItem, Canvas.GetTop(designerItem) + dragDeltaVector.Y);
            }
        }
    }
}
