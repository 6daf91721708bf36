/*
 * Abstract base for outline-shape elements in the print layout. A subclass must set Content to a
 * ContentControl whose Content is a Shape with a SolidColorBrush stroke, and must supply Name,
 * DisplayAs and, if wanted, optionsControl. Selection mirrors onto the Selector.IsSelected
 * attached property. GetXmlDescription stores stroke colour, thickness, position and size, and
 * ParseImageNode restores them into an already-built Content.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using CalteNix.Addax.Entities;


namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public abstract class ShapeProvider : NotifyObjectBase, IContentProvider
    {
        /// <summary>
        /// Same notification names as LogoProvider, so listeners handle either provider alike.
        /// </summary>
        public const string ContentProperty = "ContentPlant";
        public const string IsSelectedProperty = "IsSelected";
        public const string DataProperty = "Data";
        ContentControl contentControl;

        bool isSelected;

        protected OfferItem data;

        /// <summary>
        /// Left for subclasses to fill. OptionsControl returns it as is, which is null if no
        /// subclass sets it.
        /// </summary>
        protected Control optionsControl;

        public abstract string Name { get; }

        public abstract string DisplayAs { get; }

        /// <summary>
        /// The public setter lets subclasses install their shape control. Every assignment raises
        /// ContentProperty.
        /// </summary>
        public ContentControl Content
        {
            get { return contentControl; }

            set
            {
                contentControl = value;
                RaisePropertyChanged(ContentProperty);
            }
        }

        public OfferItem Data
        {
            get { return data; }
            set
            {
                RaisePropertyChanged(ContentProperty);
            }
        }

        public Contractor ContractorData { get; set; }

        public Control OptionsControl
        {
            get { return optionsControl; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                if (isSelected)
                    Selector.SetIsSelected(Content, true);
                else
                    Selector.SetIsSelected(Content, false);
                RaisePropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Only the style and the double-click handler are removed. The Shape's stroke is the
        /// printed content and stays.
        /// </summary>
        public void PrepareForPrinting()
        {
            Content.Style = null;
            Content.MouseDoubleClick -= SelectMouseDown;
        }

        public XmlElement GetXmlDescription(XmlDocument doc)
        {
            return GetImageProperties(doc);
        }

        /// <summary>
        /// Protected so subclasses can attach it to Content's MouseDoubleClick. PrepareForPrinting
        /// detaches the same handler.
        /// </summary>
        protected void SelectMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = true;
        }

        /// <summary>
        /// Writes, for example, Color="#FF000000" for a black stroke and Thickness="1.5" in
        /// invariant culture. The casts require Content.Content to be a Shape whose Stroke is a
        /// SolidColorBrush.
        /// </summary>
        private XmlElement GetImageProperties(XmlDocument doc)
        {
            XmlElement root = doc.CreateElement(Name);
            XmlAttribute stretch = doc.CreateAttribute("Color");
            stretch.Value = ((SolidColorBrush) ((Shape) Content.Content).Stroke).Color.ToString();
            XmlAttribute pictureNumber = doc.CreateAttribute("Thickness");
            pictureNumber.Value = ((Shape)Content.Content).StrokeThickness.ToString(CultureInfo.InvariantCulture);
            root.Attributes.Append(stretch);
            root.Attributes.Append(pictureNumber);
            root.AppendChild(ProjectSerializationHelper.GetPositionElement(Content, doc));
            root.AppendChild(ProjectSerializationHelper.GetSizeElement(Content, doc));
            return root;
        }

        /// <summary>
        /// Protected so a subclass can call it after building Content, since every step writes into
        /// the existing Shape.
        /// </summary>
        protected void ParseImageNode(XmlElement element)
        {
            string color = element.Attributes["Color"].Value;
            // Parses colour strings such as "#FF0000FF". A null result falls back to a black
            // stroke.
            object tmpColor = ColorConverter.ConvertFromString(color);
            if (tmpColor != null)
            {
                Color newColor = (Color) tmpColor;
                ((Shape) Content.Content).Stroke = new SolidColorBrush(newColor);

            } else
            {
                ((Shape) Content.Content).Stroke = new SolidColorBrush(Colors.Black);
            }
            // Parsed with invariant culture to match GetImageProperties, so "1.5" reads back as
            // 1.5 regardless of the machine's locale.
            double thickness = double.Parse(element.Attributes["Thickness"].Value, CultureInfo.InvariantCulture);
            ((Shape) Content.Content).StrokeThickness = thickness;


            // The first Position and Size children are required. Rotate is optional and is applied
            // only when present.
            ProjectSerializationHelper.SetElementPosition(Content,
                                                          (XmlElement) element.GetElementsByTagName("Position")[0]);
            ProjectSerializationHelper.SetElementSize(Content,
                                                      (XmlElement)element.GetElementsByTagName("Size")[0]);
            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(Content,
                                                            (XmlElement)element.GetElementsByTagName("Rotate")[0]);
        }
    }
}
