/*
 * Builds a movable canvas item that shows one of a plant's pictures in a print layout, and saves
 * and restores its stretch mode, picture number, position and size as XML. The constructor creates
 * a ContentControl holding a bordered Image that starts with a blank placeholder picture. Outside
 * print mode, it links an ImageConfiguration to the options control so that changes to stretch or
 * picture number are pushed into the Image. Setting Data loads the configured picture by a 1-based
 * number, or the blank picture if the plant has too few pictures. When the constructor gets an
 * element, ParseImageNode restores the saved values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class ImageProvider : NotifyObjectBase, IContentProvider
    {
        #region Implementation of IContentProvider

        public const string ContentProperty = "ContentPlant";
        public const string IsSelectedProperty = "IsSelected";
        public const string DataProperty = "Data";

        private bool printMode;
        private ImageConfiguration configuration;

        public ImageProvider(XmlElement dataDescription = null, bool printMode = false)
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
            Content = container;

            //border of content
            var internalControl = new Border
            {
                BorderBrush =
                    new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43DF36")),
                BorderThickness = new Thickness(2),
                IsHitTestVisible = false
            };
            //image control
            var imageControl = new System.Windows.Controls.Image { Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/plantBlank.png")), IsHitTestVisible = false };
            // Data, the configuration handler, GetImageProperties and ParseImageNode all cast
            // through this ContentControl, Border and Image nesting.
            internalControl.Child = imageControl;


            Content.Content = internalControl;

            //initial position
            Canvas.SetLeft(Content, 10);
            // Default canvas position of (10, 10), replaced by the saved Position element when
            // parsing.
            Canvas.SetTop(Content, 10);

            // Created in both modes, but only outside print mode does anything listen to its
            // changes.
            configuration = new ImageConfiguration();
            if (!printMode)
            {
                Content.MouseDoubleClick += SelectMouseDown;

                // Every configuration change reapplies the stretch mode. A PictureNumber change
                // also reloads the picture using PictureNumber minus one as the index, so
                // PictureNumber 2 shows Pictures[1].
                configuration.PropertyChanged += (s, args) =>
                {
                    ((System.Windows.Controls.Image)((Border)Content.Content).Child).Stretch = configuration.PictureStretch;

                    if (args.PropertyName == "PictureNumber")
                    {
                        // Before Data is set there is no plant, so only the stretch is applied.
                        if (data != null)
                            ((System.Windows.Controls.Image)((Border)Content.Content).Child).Source =
                                ((Plant)data.Product).Pictures[configuration.PictureNumber - 1].GetPictureAsImageSource();
                    }
                    RaisePropertyChanged(ContentProperty);
                };
                optionsControl = new ImageOptions();
                ((ImageOptionsViewModel)optionsControl.DataContext).Configuration = configuration;
            }
            #endregion

            if (dataDescription != null)
                ParseImageNode(dataDescription);
        }

        public Contractor ContractorData { get; set; }

        //Provider data
        public string Name
        {
            get { return "Image"; }
        }

        public string DisplayAs
        {
            get { return "Zdjęcie"; }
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

                // For a plant, PictureNumber is 1-based. With 3 pictures, PictureNumber 3 shows
                // Pictures[2], while PictureNumber 4 fails the Count check and shows the blank
                // image. Non-plant products leave the image unchanged but still raise
                // notifications.
                if (data.Product.IsPlant > 0)
                {
                    ((System.Windows.Controls.Image)((Border)Content.Content).Child).Source =
                        (((Plant)data.Product).Pictures.Count >= configuration.PictureNumber) ? 
                            (((Plant)data.Product).Pictures[configuration.PictureNumber - 1].GetPictureAsImageSource())
                            : AdditionalTools.BitmapFromUri(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/plantBlank.png"));
                    //number of available pictures
                    configuration.AvailablePictures = ((Plant)data.Product).Pictures.Count;
                    // In print mode there is no options control, so it is skipped; otherwise its
                    // list of picture numbers is reset to an empty list.
                    if (!printMode)
                        ((ImageOptionsViewModel)OptionsControl.DataContext).PicturesNumbers = new List<int>();
                }     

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
                if (isSelected)
                    Selector.SetIsSelected(Content, true);
                else
                {
                    Selector.SetIsSelected(Content, false);
                }

                RaisePropertyChanged(IsSelectedProperty);
            }
        }

        public void PrepareForPrinting()
        {
            ((Border)Content.Content).BorderThickness = new Thickness(0);
            Content.Style = null;

            Content.MouseDoubleClick -= SelectMouseDown;
        }

        public XmlElement GetXmlDescription(XmlDocument doc)
        {
            return GetImageProperties(doc);
        }

        #endregion

        private void SelectMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = true;
        }

        /// <summary>
        /// Returns element which describes all image's options
        /// </summary>
        /// <param name="doc">Project document</param>
        /// <returns>Description in xml</returns>
        private XmlElement GetImageProperties(XmlDocument doc)
        {
            //description of ImageProvider
            var element = doc.CreateElement(Name);

            var stretch = doc.CreateAttribute("Stretch");
            // Stretch enum names such as "Fill" or "Uniform" are stored here and matched by the
            // switch in ParseImageNode.
            stretch.Value = ((System.Windows.Controls.Image)((Border)Content.Content).Child).Stretch.ToString();

            var pictureNumber = doc.CreateAttribute("Number");
            // Written with the invariant culture to match int.Parse in ParseImageNode.
            pictureNumber.Value = configuration.PictureNumber.ToString(CultureInfo.InvariantCulture);

            element.Attributes.Append(stretch);
            element.Attributes.Append(pictureNumber);

            element.AppendChild(ProjectSerializationHelper.GetPositionElement(Content, doc));
            element.AppendChild(ProjectSerializationHelper.GetSizeElement(Content, doc));

            return element;
        }

        /// <summary>
        /// Parses the image element and sets the provider properties to it
        /// </summary>
        /// <param name="element">image element</param>
        private void ParseImageNode(XmlElement element)
        {
            // Only "Fill" and "Uniform" are recognised; any other stored name, such as "None",
            // loads as Uniform. Both the Image and the configuration are set so they agree.
            switch (element.Attributes["Stretch"].Value)
            {
                case "Fill":
                    ((System.Windows.Controls.Image)((Border)Content.Content).Child).Stretch = Stretch.Fill;
                    configuration.PictureStretch = Stretch.Fill;
                    break;
                case "Uniform":
                    ((System.Windows.Controls.Image)((Border)Content.Content).Child).Stretch = Stretch.Uniform;
                    configuration.PictureStretch = Stretch.Uniform;
                    break;
                default:
                    ((System.Windows.Controls.Image)((Border)Content.Content).Child).Stretch = Stretch.Uniform;
                    configuration.PictureStretch = Stretch.Uniform;
                    break;
            }

            //picture number
            int num = int.Parse(element.Attributes["Number"].Value, CultureInfo.InvariantCulture);
            // Outside print mode this fires the configuration handler, but Data is still null
            // during construction, so the picture itself loads only when Data is set.
            configuration.PictureNumber = num;

            ProjectSerializationHelper.SetElementPosition(Content, (XmlElement)element.GetElementsByTagName("Position")[0]);
            // Restores the position and size written by GetImageProperties through the shared
            // helper.
            ProjectSerializationHelper.SetElementSize(Content, (XmlElement)element.GetElementsByTagName("Size")[0]);

            //rotate additions - if exists
            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(Content, (XmlElement)element.GetElementsByTagName("Rotate")[0]);
        }
    }
}
