/*
 * Draws a SizeChrome control over a ContentControl in the adorner layer. The adorner owns a
 * VisualCollection holding only the chrome and reports it as its sole visual child.
 * ArrangeOverride stretches the chrome over the whole adorned area. Setting the chrome's
 * DataContext to the adorned item lets its template bind to that item. SizeChrome gets its look
 * from a default style keyed on its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalteNix.Addax.PlantsManagement.Styles
{
    public class SizeAdorner : Adorner
    {
        SizeChrome chrome;
        VisualCollection visuals;
        ContentControl designerItem;

        protected override int VisualChildrenCount
        {
            get
            {
                return visuals.Count;
            }
        }

        public SizeAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            SnapsToDevicePixels = true;
            this.designerItem = designerItem;
            chrome = new SizeChrome();
            chrome.DataContext = designerItem;

            // The collection makes the adorner the chrome's visual parent. VisualChildrenCount and
            // GetVisualChild must read from this same collection, or the chrome is not rendered.
            visuals = new VisualCollection(this);
            visuals.Add(chrome);
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            chrome.Arrange(new Rect(new Point(0, 0), arrangeBounds));
            return arrangeBounds;
        }
    }

    public class SizeChrome : System.Windows.Controls.Control
    {
        static SizeChrome()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SizeChrome), new FrameworkPropertyMetadata(typeof(SizeChrome)));
        }
    }
}
