/*
 * Creates a resizable horizontal line item for the print designer canvas. The constructor wraps a
 * black Line, one unit thick, in a ContentControl styled by the "DesignerItemStyle" application
 * resource. It ties the line's end to the control's width and places the control at (10, 10).
 * Double-clicks go to the inherited selection handler, and a ShapesOptions is built for the line.
 * A passed XmlElement is parsed last, after the content and options exist.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;

using CalteNix.Addax.PlantsManagement.Printing.Controls;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers {
    internal class LineHorizontalProvider : ShapeProvider {
        public LineHorizontalProvider(XmlElement dataDescription = null) {
            // Tag takes the overridden Name, "LineHorizontal", even though it is read while the
            // constructor runs.
            ContentControl content = new ContentControl {
                Tag = Name,
                Style = Application.Current.Resources["DesignerItemStyle"] as Style,
                VerticalContentAlignment = VerticalAlignment.Center,
                MinHeight = 5,
                MinWidth = 5,
                Height = 40,
                Width = 100
            };

            Content = content;
            // Y1 and Y2 are both 20, half the initial Height of 40, so the line starts level
            // across the middle.
            var line = new Line {
                X1 = 0,
                Y1 = 20,
                Y2 = 20,
                StrokeThickness = 1,
                Stroke = new SolidColorBrush(Colors.Black)
            };

            // X2 follows ActualWidth one way, so widening the control to 250 draws the line from x
            // 0 to 250.
            var binding = new Binding {
                Source = Content,
                Path = new PropertyPath("ActualWidth"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };

            BindingOperations.SetBinding(line, Line.X2Property, binding);
            line.SetBinding(Line.X2Property, binding);

            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);

            Content.Content = line;
            Content.MouseDoubleClick += SelectMouseDown;
            optionsControl = new ShapesOptions(Content.Content as Shape);
            if (dataDescription != null)
                ParseImageNode(dataDescription);
        }

        public override string Name {
            get { return "LineHorizontal"; }
        }

        public override string DisplayAs {
            get { return "Linia pozioma"; }
        }
    }
}
