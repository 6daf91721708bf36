using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    /// <summary>
    /// Writes and reads the placement of a label element in a label project:
    /// &lt;Position&gt;&lt;Left/&gt;&lt;Top/&gt;&lt;/Position&gt;, &lt;Size&gt;&lt;Width/&gt;&lt;Height/&gt;&lt;/Size&gt;
    /// and the optional &lt;Rotate&gt; angle, all in pixels or degrees with invariant digits.
    /// </summary>
    public static class ProjectSerializationHelper
    {
        public static XmlElement GetPositionElement(UIElement control, XmlDocument doc)
        {
            var position = doc.CreateElement("Position");
            position.AppendChild(CreateValueElement(doc, "Left", Canvas.GetLeft(control)));
            position.AppendChild(CreateValueElement(doc, "Top", Canvas.GetTop(control)));
            return position;
        }

        public static XmlElement GetSizeElement(FrameworkElement control, XmlDocument doc)
        {
            var size = doc.CreateElement("Size");
            size.AppendChild(CreateValueElement(doc, "Width", control.Width));
            size.AppendChild(CreateValueElement(doc, "Height", control.Height));
            return size;
        }

        public static void SetElementPosition(UIElement control, XmlElement position)
        {
            Canvas.SetLeft(control, ReadValue(position, "Left"));
            Canvas.SetTop(control, ReadValue(position, "Top"));
        }

        public static void SetElementSize(FrameworkElement control, XmlElement size)
        {
            control.Width = ReadValue(size, "Width");
            control.Height = ReadValue(size, "Height");
        }

        /// <summary>
        /// The element turns around its centre; MoveThumb reads this RotateTransform when the
        /// element is dragged.
        /// </summary>
        public static void SetElementRotate(UIElement control, XmlElement rotate)
        {
            control.RenderTransformOrigin = new Point(0.5, 0.5);
            control.RenderTransform = new RotateTransform(double.Parse(rotate.InnerText, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Saved projects hold whole pixels, so values are rounded.
        /// </summary>
        private static XmlElement CreateValueElement(XmlDocument doc, string name, double value)
        {
            var element = doc.CreateElement(name);
            element.InnerText = ((int)System.Math.Round(value)).ToString(CultureInfo.InvariantCulture);
            return element;
        }

        private static double ReadValue(XmlElement parent, string name)
        {
            return double.Parse(parent.GetElementsByTagName(name)[0].InnerText, CultureInfo.InvariantCulture);
        }
    }
}
