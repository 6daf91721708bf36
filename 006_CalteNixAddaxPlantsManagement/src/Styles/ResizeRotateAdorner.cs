/*
 * Overlays a ResizeRotateChrome on a designer item. The chrome's DataContext is set to that item,
 * so bindings inside the chrome's template can reach it. The adorner keeps its children in a
 * VisualCollection and exposes them to WPF through VisualChildrenCount and GetVisualChild.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalteNix.Addax.PlantsManagement.Styles
{
    public class ResizeRotateAdorner : Adorner
    {
        private VisualCollection visuals;
        private ResizeRotateChrome chrome;

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        public ResizeRotateAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            SnapsToDevicePixels = true;
            chrome = new ResizeRotateChrome();
            chrome.DataContext = designerItem;
            visuals = new VisualCollection(this);
            visuals.Add(chrome);
            Button zm = new Button();
            zm.Background = new SolidColorBrush(Colors.Red);
            zm.Width = 20;
            zm.Height = 20;
            
            visuals.Add(zm);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Only the chrome is arranged, and it fills the adorner's whole bounds, which match
            // the adorned item.
            chrome.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }


        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }
    }
}
