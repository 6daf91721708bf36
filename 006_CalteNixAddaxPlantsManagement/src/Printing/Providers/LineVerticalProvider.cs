/*
 * Creates a resizable vertical line item for the print designer canvas. The constructor wraps a
 * black Line, one unit thick, in a ContentControl styled by the "DesignerItemStyle" application
 * resource. It ties the line's end to the control's height and places the control at (10, 10).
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
    internal class LineVerticalProvider : ShapeProvider {
        public LineVerticalProvider(XmlElement dataDescription = null) {
            // Tag takes the overridden Name, "LineVertical", even though it is read while the
            // constructor runs.
            ContentControl content = new ContentControl {
                Tag = Name,
                Style = Application.Current.Resources["DesignerItemStyle"] as Style,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                MinHeight = 5,
                MinWidth = 5,
                Height = 100,
                Width = 40
            };
            Content = content;
            // X1 and X2 are both 20, half the initial Width of 40, so the line starts upright down
            // the middle.
            var line = new Line {
                X1 = 20,
                Y1 = 0,
                X2 = 20,
                StrokeThickness = 1,
                Stroke = new SolidColorBrush(Colors.Black)
            };

            // Y2 follows ActualHeight one way, so stretching the control to 300 draws the line
            // from y 0 to 300.
            var binding = new Binding {
                Source = Content,
                Path = new PropertyPath("ActualHeight"),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            };

            BindingOperations.SetBinding(line, Line.Y2Property, binding);
            line.SetBinding(Line.Y2Property, binding);

            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);

            Content.Content = line;
            Content.MouseDoubleClick += SelectMouseDown;
            optionsControl = new ShapesOptions(Content.Content as Shape);
            if (dataDescription != null)
                ParseImageNode(dataDescription);
        }

        public override string Name {
            get { return "LineVertical"; }
        }

        public override string DisplayAs {
            get { return "Linia pionowa"; }
        }
    }
}
