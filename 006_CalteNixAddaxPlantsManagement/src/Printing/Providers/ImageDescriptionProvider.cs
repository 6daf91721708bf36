/*
 * Builds a movable, selectable canvas item that shows a plant's image description in a print
 * layout, and saves and restores its settings as XML. The constructor builds a ContentControl
 * holding a bordered ImageDescription view. It creates one ImageDescriptionConfiguration and gives
 * it to that view's model and, outside print mode, to the options control, so edits made in the
 * options appear in the view. Setting Data passes the product's plant, or an empty placeholder
 * plant, into the view model. GetXmlDescription writes the size attribute, the position and size
 * elements and one True/False child per visibility flag. When the constructor gets an element,
 * ParseImageDescriptionNode reads these values back after the content tree exists.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Controls;
using CalteNix.Addax.PlantsManagement.Controls.ViewModels;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    class ImageDescriptionProvider : NotifyObjectBase, IContentProvider
    {
        #region Implementation of IContentProvider

        /// <summary>
        /// Change-notification names passed to RaisePropertyChanged. ContentProperty is raised when
        /// Content is replaced, when Data is set and, outside print mode, on every configuration
        /// change, so listeners can redraw on any of these.
        /// </summary>
        public const string ContentProperty = "ContentPlant";
        public const string IsSelectedProperty = "IsSelected";
        public const string DataProperty = "Data";

        private bool printMode;
        /// <summary>
        /// Single instance created in the constructor and shared with the view model and the
        /// options view model; parsing writes saved flags into it.
        /// </summary>
        private ImageDescriptionConfiguration configuration;

        public ImageDescriptionProvider(XmlElement dataDescription = null, bool printMode = false)
        {
            this.printMode = printMode;

            #region Content definition

            //container for everything
            var container = new ContentControl
                                {
                                    Tag = Name,
                                    Style = Application.Current.Resources["DesignerItemStyle"] as System.Windows.Style,
                                    MinHeight = 5,
                                    MinWidth = 5,
                                    Height = 40,
                                    Width = 100
                                };
            // Assigned first because every later step, and the setter's ContentProperty
            // notification, goes through Content.
            Content = container;

            //border of content
            var internalControl = new Border
                                      {
                                          BorderBrush =
                                              new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43DF36")),
                                          BorderThickness = new Thickness(2),
                                          IsHitTestVisible = false
                                      };

            // Default text size of 10; ParseImageDescriptionNode overwrites it when a saved
            // description is given.
            var imageDescriptionControl = new ImageDescription();
            ((ImageDescriptionViewModel)imageDescriptionControl.DataContext).Size = 10;

            internalControl.Child = imageDescriptionControl;


            // The nesting ContentControl, then Border, then ImageDescription is what Data,
            // GetImageDescriptionProperties and ParseImageDescriptionNode cast through, so
            // changing it breaks those casts.
            Content.Content = internalControl;

            //initial position
            Canvas.SetLeft(Content, 10);
            // Default canvas position of (10, 10), replaced by the saved Position element when
            // parsing.
            Canvas.SetTop(Content, 10);

            configuration = new ImageDescriptionConfiguration();
            ((ImageDescriptionViewModel)imageDescriptionControl.DataContext).Configuration = configuration;

            // Selection by double-click, the options control and forwarding of configuration
            // changes exist only outside print mode; in print mode optionsControl stays null.
            if (!printMode)
            {
                Content.MouseDoubleClick += SelectMouseDown;

                optionsControl = new ImageDescriptionOptions();
                ((ImageDescriptionOptionsViewModel)optionsControl.DataContext).Configuration = configuration;

                configuration.PropertyChanged += (s, args) =>
                                                     {
                                                         RaisePropertyChanged(ContentProperty);
                                                     };

                // Set after the handler is attached, so it also raises ContentProperty; a saved
                // AllVisible value parsed later replaces it.
                configuration.AllVisible = true;
            }
            #endregion

            // Parsing comes last because it needs the Content tree and the configuration built
            // above.
            if (dataDescription != null)
                ParseImageDescriptionNode(dataDescription);
        }

        public Contractor ContractorData { get; set; }

        //Provider data
        public string Name
        {
            get { return "ImageDescription"; }
        }

        public string DisplayAs
        {
            get { return "Opis obrazkowy"; }
        }

        //UserControl defining options properties
        private readonly Control optionsControl;
        public Control OptionsControl
        {
            get { return optionsControl; }
        }

        //ContentControl with all the content created by provider
        ContentControl contentControl;
        public ContentControl Content
        {
            get { return contentControl; }
            private set
            {
                contentControl = value;
                RaisePropertyChanged(ContentProperty);
            }
        }

        //OfferItem - that is plant, offer or something else which we will create contentprovider for
        protected OfferItem data;
        public OfferItem Data
        {
            get { return data; }
            set
            {
                data = value;

                // Data.Product is read unconditionally, so the value must not be null. IsPlant
                // greater than zero means the product is cast to Plant. Otherwise a placeholder
                // Plant with empty strings, zero measures and default enum values is bound
                // instead, so the view always has a plant to show.
                if (data.Product.IsPlant > 0)
                    ((ImageDescriptionViewModel)((ImageDescription)((Border)Content.Content).Child).DataContext).ContentPlant = ((PlantsManagement.Entities.Plant)data.Product);

                else
                    ((ImageDescriptionViewModel)((ImageDescription)((Border)Content.Content).Child).DataContext).ContentPlant = new PlantsManagement.Entities.Plant("", "", "", "", PlantsManagement.Enumerations.PlantTypes.ShowAll,
                        PlantsManagement.Enumerations.PlantShapes.None, PlantsManagement.Enumerations.PlantColors.NoColor, PlantsManagement.Enumerations.PlantColors.NoColor, 0, 0, 0, 0, 0, 0, 0, false, false, "", PlantsManagement.Enumerations.SoilWetness.ToleratesDry);


                // Both Data and ContentPlant are raised, so listeners of either refresh.
                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        //is selected
        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // Mirrors the flag into the Selector.IsSelected attached property on the
                // container, then notifies IsSelected.
                if (isSelected)
                    Selector.SetIsSelected(Content, true);
                else
                {
                    Selector.SetIsSelected(Content, false);
                }

                RaisePropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Removes the editing chrome before printing: the border becomes zero width, the designer
        /// style is cleared and double-click selection is detached. Removing a handler that was
        /// never attached, as in print mode, does nothing.
        /// </summary>
        public void PrepareForPrinting()
        {
            ((Border)Content.Content).BorderThickness = new Thickness(0);
            Content.Style = null;

            Content.MouseDoubleClick -= SelectMouseDown;
        }

        public XmlElement GetXmlDescription(XmlDocument doc)
        {
            return GetImageDescriptionProperties(doc);
        }

        #endregion

        /// <summary>
        /// Double-click only ever sets selection to true here.
        /// </summary>
        private void SelectMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = true;
        }

        /// <summary>
        /// Returns element which describes all image description's options
        /// </summary>
        /// <param name="doc">Project document</param>
        /// <returns>Description in xml</returns>
        private XmlElement GetImageDescriptionProperties(XmlDocument doc)
        {
            //description of ImageDescription
            var element = doc.CreateElement(Name);

            var sizeAttr = doc.CreateAttribute("Size");
            // Written with the invariant culture so ParseImageDescriptionNode can read it back
            // with uint.Parse and the same culture.
            sizeAttr.Value = (((ImageDescriptionViewModel)((ImageDescription)((Border)Content.Content).Child).DataContext).Size).ToString(CultureInfo.InvariantCulture);

            element.Attributes.Append(sizeAttr);

            // The "Size" child element holds the item's dimensions; it is separate from the "Size"
            // attribute, which holds the text size.
            element.AppendChild(ProjectSerializationHelper.GetPositionElement(Content, doc));
            element.AppendChild(ProjectSerializationHelper.GetSizeElement(Content, doc));

            //gets the configuration of printing
            var configuration = ((ImageDescriptionOptionsViewModel)optionsControl.DataContext).Configuration;

            //store all visible property
            var allvisible = doc.CreateElement("AllVisible");
            // bool.ToString gives "True" or "False", which bool.Parse accepts when the value is
            // loaded. Each flag gets a child element named after it, except WetnessVisible, which
            // is stored as "Wetness".
            allvisible.InnerText = configuration.AllVisible ? true.ToString() : false.ToString();
            element.AppendChild(allvisible);

            //store distance visible property
            var distanceVisible = doc.CreateElement("DistanceVisible");
            distanceVisible.InnerText = configuration.DistanceVisible ? true.ToString() : false.ToString();
            element.AppendChild(distanceVisible);

            //store evergreenVisible property
            var evergreenVisible = doc.CreateElement("EverGreenVisible");
            evergreenVisible.InnerText = configuration.EverGreenVisible ? true.ToString() : false.ToString();
            element.AppendChild(evergreenVisible);

            //store leafcolor property
            var leafColorVisible = doc.CreateElement("LeafColorVisible");
            leafColorVisible.InnerText = configuration.LeafColorVisible ? true.ToString() : false.ToString();
            element.AppendChild(leafColorVisible);

            //store flower visible property
            var flowerVisible = doc.CreateElement("FlowerVisible");
            flowerVisible.InnerText = configuration.FlowerVisible ? true.ToString() : false.ToString();
            element.AppendChild(flowerVisible);
            //store fruit visible property
            var fruitVisible = doc.CreateElement("FruitVisible");
            fruitVisible.InnerText = configuration.FruitVisible ? true.ToString() : false.ToString();
            element.AppendChild(fruitVisible);
            //store position visible property
            var positionVisible = doc.CreateElement("PositionVisible");
            positionVisible.InnerText = configuration.PositionVisible ? true.ToString() : false.ToString();
            element.AppendChild(positionVisible);
            //store size10Yvisible property
            var size10ceVisible = doc.CreateElement("Size10YVisible");
            size10ceVisible.InnerText = configuration.Size10YVisible ? true.ToString() : false.ToString();
            element.AppendChild(size10ceVisible);
            //store sizetillvisible property
            var sizetillVisible = doc.CreateElement("SizeTillVisible");
            sizetillVisible.InnerText = configuration.SizeTillVisible ? true.ToString() : false.ToString();
            element.AppendChild(sizetillVisible);
            //store soil ph property
            var soilPhVisible = doc.CreateElement("SoilPhVisible");
            soilPhVisible.InnerText = configuration.SoilPhVisible ? true.ToString() : false.ToString();
            element.AppendChild(soilPhVisible);
            //store tillifno10y
            var tillIfNo10Y = doc.CreateElement("TillIfNo10Y");
            tillIfNo10Y.InnerText = configuration.TillIfNo10Y ? true.ToString() : false.ToString();
            element.AppendChild(tillIfNo10Y);
            //store shape property
            var shapeVisible = doc.CreateElement("ShapeVisible");
            shapeVisible.InnerText = configuration.ShapeVisible ? true.ToString() : false.ToString();
            element.AppendChild(shapeVisible);
            //store wetness property
            var wetness = doc.CreateElement("Wetness");
            // The element name "Wetness" must match the name ParseImageDescriptionNode looks up.
            wetness.InnerText = configuration.WetnessVisible ? true.ToString() : false.ToString();
            element.AppendChild(wetness);

            return element;
        }

        /// <summary>
        /// Reads the Size attribute, then the flags, position, size and an optional rotation.
        /// GetElementsByTagName searches all descendants, and indexing an empty result gives null,
        /// so a missing required flag element fails on InnerText. LeafColorVisible, Wetness and
        /// ShapeVisible have defaults when absent.
        /// </summary>
        private void ParseImageDescriptionNode(XmlElement element)
        {
            //size
            var size = uint.Parse(element.Attributes["Size"].Value, CultureInfo.InvariantCulture);

            ((ImageDescriptionViewModel)((ImageDescription)((Border)Content.Content).Child).DataContext).Size = size;
            // The text size goes to both the view model and the configuration so they agree.
            configuration.Size = size;
            //all visible
            var allvisible = element.GetElementsByTagName("AllVisible")[0];
            configuration.AllVisible = bool.Parse(allvisible.InnerText);
            //distance visible
            var distancevisible = element.GetElementsByTagName("DistanceVisible")[0];
            configuration.DistanceVisible = bool.Parse(distancevisible.InnerText);
            //evergreen
            var evergreenvisible = element.GetElementsByTagName("EverGreenVisible")[0];
            configuration.EverGreenVisible = bool.Parse(evergreenvisible.InnerText);
            //flower visible
            var flowervisible = element.GetElementsByTagName("FlowerVisible")[0];
            configuration.FlowerVisible = bool.Parse(flowervisible.InnerText);
            //fruit visible
            var fruitvisible = element.GetElementsByTagName("FruitVisible")[0];
            configuration.FruitVisible = bool.Parse(fruitvisible.InnerText);
            //position visible
            var positionvisible = element.GetElementsByTagName("PositionVisible")[0];
            configuration.PositionVisible = bool.Parse(positionvisible.InnerText);
            //size10yVisible
            var size10yvisible = element.GetElementsByTagName("Size10YVisible")[0];
            configuration.Size10YVisible = bool.Parse(size10yvisible.InnerText);
            //sizetill visible
            var sizetillvisible = element.GetElementsByTagName("SizeTillVisible")[0];
            configuration.SizeTillVisible = bool.Parse(sizetillvisible.InnerText);
            //leafcolor visible
            var leafColorVisible = element.GetElementsByTagName("LeafColorVisible")[0];
            // A missing LeafColorVisible element defaults to visible.
            if (leafColorVisible == null)
                configuration.LeafColorVisible = true; //to be compatible with older projects..
            else
                configuration.LeafColorVisible = bool.Parse(leafColorVisible.InnerText);
            //soil ph visible
            var soilphvisible = element.GetElementsByTagName("SoilPhVisible")[0];
            configuration.SoilPhVisible = bool.Parse(soilphvisible.InnerText);
            //tillifno10y
            var tilliifNo10Y = element.GetElementsByTagName("TillIfNo10Y")[0];
            configuration.TillIfNo10Y = bool.Parse(tilliifNo10Y.InnerText);
            //wetness
            var wetness = element.GetElementsByTagName("Wetness");
            // A missing Wetness element gives false; because of the && operator, Parse is not
            // attempted on an empty list.
            configuration.WetnessVisible = wetness.Count > 0 && bool.Parse(wetness[0].InnerText);
            //shape
            var shapeVisible = element.GetElementsByTagName("ShapeVisible");
            // Same pattern as Wetness: a missing ShapeVisible element gives false.
            configuration.ShapeVisible = shapeVisible.Count > 0 && bool.Parse(shapeVisible[0].InnerText);


            ProjectSerializationHelper.SetElementPosition(Content, (XmlElement)element.GetElementsByTagName("Position")[0]);
            // Tag-name lookup matches elements only, so this finds the Size child and not the Size
            // attribute.
            ProjectSerializationHelper.SetElementSize(Content, (XmlElement)element.GetElementsByTagName("Size")[0]);

            //rotate additions - if exists
            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(Content, (XmlElement)element.GetElementsByTagName("Rotate")[0]);

        }
    }
}
