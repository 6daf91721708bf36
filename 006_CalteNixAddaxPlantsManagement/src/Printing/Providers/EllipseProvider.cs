/*
 * Builds an ellipse item for the print designer: a 100 by 100 styled content control placed at
 * canvas position 10,10, holding a black-outlined ellipse, with double-click wired to selection
 * and shape options bound to that ellipse, optionally loaded from an XML description.
 */
#region Usings

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using CalteNix.Addax.PlantsManagement.Printing.Controls;


#endregion

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class EllipseProvider : ShapeProvider
    {
        #region Constructors

        public EllipseProvider(XmlElement dataDescription = null)
        {
            Content = new ContentControl
                          {
                              Tag = Name,
                              Style = Application.Current.Resources["DesignerItemStyle"] as Style,
                              MinHeight = 5,
                              MinWidth = 5,
                              Height = 100,
                              Width = 100
                          };
            var el = new Ellipse
                         {
                             HorizontalAlignment = HorizontalAlignment.Stretch,
                             VerticalAlignment = VerticalAlignment.Stretch,
                             StrokeThickness = 1,
                             Stroke = new SolidColorBrush(Colors.Black)
                         };
            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);

            Content.Content = el;
            Content.MouseDoubleClick += SelectMouseDown;

            // This reads the ellipse back through Content.Content, so it must run after the
            // ellipse is assigned there.
            optionsControl = new ShapesOptions(Content.Content as Shape);

            // Parsing runs after all defaults are set.
            if (dataDescription != null) ParseImageNode(dataDescription);
        }

        #endregion

        public override string Name
        {
            get { return "Ellipse"; }
        }

        public override string DisplayAs
        {
            get { return "Elipsa"; }
        }
    }
}
