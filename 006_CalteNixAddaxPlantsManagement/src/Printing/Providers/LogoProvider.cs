/*
 * Builds the company-logo element for the print layout: a ContentControl holding a green-bordered
 * Image, placed at (10,10) on the canvas, whose bitmap is loaded once and cached in a static
 * field. Double-clicking the element selects it. In design mode an ImageOptions panel edits an
 * ImageConfiguration, and each change pushes the configured stretch onto the image and raises a
 * content-changed notification. GetXmlDescription saves stretch, picture number, position and size
 * under an element named after Name, and passing such an element to the constructor restores them.
 * PrepareForPrinting removes the border, style and double-click handler before output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using CalteNix.Addax;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class LogoProvider : NotifyObjectBase, IContentProvider
    {
        /// <summary>
        /// Property-name strings passed to RaisePropertyChanged. ContentProperty is raised both
        /// when Content is replaced and when the stretch changes, so listeners should compare
        /// against these constants.
        /// </summary>
        public const string ContentProperty = "ContentPlant";
        public const string IsSelectedProperty = "IsSelected";
        public const string DataProperty = "Data";

        /// <summary>
        /// Process-wide cache shared by every LogoProvider. The first constructor fills it and
        /// later instances reuse it, so a logo file replaced on disk is not reloaded while this
        /// field is non-null.
        /// </summary>
        public static BitmapImage LogoImage = null;

        /// <summary>
        /// Holds the stretch and picture number. The options view model edits it in design mode,
        /// ParseImageNode writes it, and GetImageProperties reads PictureNumber from it.
        /// </summary>
        ImageConfiguration configuration;

        ContentControl contentControl;

        bool isSelected;

        protected OfferItem data;


        /// <summary>
        /// Null when the provider is built with printMode true, because the options panel is only
        /// created in design mode.
        /// </summary>
        private readonly Control optionsControl;


        public LogoProvider(XmlElement dataDescription = null, bool printMode = false)
        {
            // The Tag gets the fixed Name "CompanyLogo". The 100x40 size is only a default until a
            // saved Size element overrides it.
            ContentControl content = new ContentControl
            {
                Tag = Name,

                Style = Application.Current.Resources["DesignerItemStyle"] as Style,
                MinHeight = 5,
                MinWidth = 5,
                Height = 40,
                Width = 100,
            };

            // Content must be assigned before the Border is attached, because later code casts
            // Content.Content to Border and its Child to Image.
            Content = content;
            // Hit testing is off on the border and the image so mouse input reaches the
            // ContentControl, where the double-click handler is attached.
            Border border = new Border
                {
                    BorderBrush = new SolidColorBrush((Color) ColorConverter.ConvertFromString("#FF43DF36")),
                    BorderThickness = new Thickness(2),
                    IsHitTestVisible = false
                };
           

            Image image = new Image
                      {
                          IsHitTestVisible = false
                      };
            // If the company logo file is absent, the image embedded in the CalteNix.Addax assembly
            // is used instead.
            if (LogoImage == null)
            {
                if (File.Exists(Constants.CompanyLogoPath))
                {
                    LogoImage = AdditionalTools.BitmapFromUri(new Uri(Constants.CompanyLogoPath));
                } else
                {
                    LogoImage = AdditionalTools.BitmapFromUri(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/addaxLogoRes.png"));
                }
            }
            image.Source = LogoImage;
            border.Child = image;
            Content.Content = border;

            // Default canvas position, which ParseImageNode overwrites when a saved description is
            // given.
            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);

            Content.MouseDoubleClick += SelectMouseDown;

            configuration = new ImageConfiguration();
            // In print mode no change handler or options panel is wired, so later configuration
            // changes do not reach the image.
            if (!printMode)
            {
                // Any configuration property change, not only a stretch change, reapplies
                // PictureStretch to the image and signals a content change.
                configuration.PropertyChanged += delegate(object s, System.ComponentModel.PropertyChangedEventArgs args)
                                                             {
                                                                 ((Image)((Border)Content.Content).Child).Stretch =
                                                                     configuration.PictureStretch;
                                                                 RaisePropertyChanged(ContentProperty);
                                                             };
                optionsControl = new ImageOptions();
                ((ImageOptionsViewModel)optionsControl.DataContext).Configuration = configuration;
            }

            // Parsing runs last because it writes into the Image and configuration created above.
            if (dataDescription != null)
                ParseImageNode(dataDescription);
        }

        public Contractor ContractorData { get; set; }

        public string Name
        {
            get { return "CompanyLogo"; }
        }

        public string DisplayAs
        {
            get { return "Logo firmy"; }
        }

        public Control OptionsControl
        {
            get { return optionsControl; }
        }

        public ContentControl Content
        {
            get { return contentControl; }

            private set
            {
                contentControl = value;
                RaisePropertyChanged(ContentProperty);
            }
        }

        public OfferItem Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Sets the Selector.IsSelected attached property on Content to match the flag, then
        /// notifies listeners.
        /// </summary>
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
        /// Sets the border thickness to zero, clears the designer style and unhooks double-click
        /// selection. Nothing in this class restores them, so the instance stays in print form
        /// afterward.
        /// </summary>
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

        private void SelectMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsSelected = true;
        }

        /// <summary>
        /// Produces, for example, &lt;CompanyLogo Stretch="Uniform" Number="0"&gt; with Position
        /// and Size children. Number is written with invariant culture so ParseImageNode can read
        /// it back on any machine.
        /// </summary>
        private XmlElement GetImageProperties(XmlDocument doc)
        {
            XmlElement root = doc.CreateElement(Name);
            XmlAttribute stretch = doc.CreateAttribute("Stretch");
            stretch.Value = ((Image) ((Border) Content.Content).Child).Stretch.ToString();
            XmlAttribute pictureNumber = doc.CreateAttribute("Number");
            pictureNumber.Value = configuration.PictureNumber.ToString(CultureInfo.InvariantCulture);
            root.Attributes.Append(stretch);
            root.Attributes.Append(pictureNumber);
            root.AppendChild(ProjectSerializationHelper.GetPositionElement(Content, doc));
            root.AppendChild(ProjectSerializationHelper.GetSizeElement(Content, doc));
            return root;
        }

        private void ParseImageNode(XmlElement element)
        {
            // Stretch values other than Fill and Uniform, such as None or UniformToFill, fall back
            // to Uniform. Both the image and the configuration are set so that they agree.
            switch (element.Attributes["Stretch"].Value)
            {
                case "Fill":
                    ((Image) ((Border) Content.Content).Child).Stretch = Stretch.Fill;
                    configuration.PictureStretch = Stretch.Fill;
                    break;
                case "Uniform":
                    ((Image) ((Border) Content.Content).Child).Stretch = Stretch.Uniform;
                    configuration.PictureStretch = Stretch.Uniform;
                    break;
                default:
                    ((Image) ((Border) Content.Content).Child).Stretch = Stretch.Uniform;
                    configuration.PictureStretch = Stretch.Uniform;
                    break;
            }

            // The value is parsed with invariant culture to match how it was written. A missing or
            // non-integer Number attribute throws here.
            int pictureNumber = int.Parse(element.Attributes["Number"].Value, CultureInfo.InvariantCulture);
            configuration.PictureNumber = pictureNumber;

            // The first Position and Size children are required. Rotate is optional and is applied
            // only when present.
            ProjectSerializationHelper.SetElementPosition(Content,
                                                          (XmlElement) element.GetElementsByTagName("Position")[0]);
            ProjectSerializationHelper.SetElementSize(Content,
                                                      (XmlElement) element.GetElementsByTagName("Size")[0]);
            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(Content,
                                                            (XmlElement) element.GetElementsByTagName("Rotate")[0]);
        }
    }
}
