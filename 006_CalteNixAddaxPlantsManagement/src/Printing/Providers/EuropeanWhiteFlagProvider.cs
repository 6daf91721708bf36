/*
 * Places a fixed white-variant flag picture on the print layout canvas as a selectable, resizable
 * element, and stores its stretch mode, number, position and size as XML. The constructor wraps an
 * Image in a Border inside a ContentControl. Outside print mode it binds an ImageConfiguration to
 * an options panel whose edits restyle the image immediately. Double-clicking selects the element,
 * and PrepareForPrinting removes the frame, style and click handler before output. XML restoration
 * runs at the end of the constructor, once the visual tree and configuration it writes into exist.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalteNix.Addax.Entities;
using System.Xml;
using System.Windows.Ink;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public class EuropeanWhiteFlagProvider : NotifyObjectBase, IContentProvider
    {
        
        /// <summary>
        /// A separate cache from EuropeanFlagProvider's. It is filled on the first construction of
        /// this class and reused by every later instance.
        /// </summary>
        public static BitmapImage LogoImage = null;        

        /// <summary>
        /// Names passed to RaisePropertyChanged. ContentProperty is "ContentPlant", so listeners
        /// must compare against that exact string.
        /// </summary>
        public const string ContentProperty = "ContentPlant";
        public const string IsSelectedProperty = "IsSelected";
        public const string DataProperty = "Data";

        private ImageConfiguration configuration;
        private ContentControl contentControl;
        private bool isSelected = false;

        
        protected OfferItem data =null;

        /// <summary>
        /// Null in print mode, because the options panel is built only when printMode is false.
        /// </summary>
        private readonly Control optionsControl;
   
        public EuropeanWhiteFlagProvider(XmlElement dataDescription = null, bool printMode = false)
        {
            // Shadows the field of the same name. Assigning through the Content setter stores it
            // and raises the ContentProperty notification.
            var contentControl = new ContentControl();
            contentControl.Tag = this.Name;
            contentControl.Style = Application.Current.Resources["DesignerItemStyle"] as Style;
            contentControl.MinHeight = 5;
            contentControl.MinWidth = 5;
            // Initial size is 100 by 40, and resizing is limited to no less than 5 by 5.
            contentControl.Height = 40;
            contentControl.Width = 100;
            this.Content = contentControl;

            // The border and image are excluded from hit testing, leaving mouse input to the
            // ContentControl and its style.
            var border = new Border()
            {
                BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43DF36")),
                BorderThickness = new System.Windows.Thickness(2),
                IsHitTestVisible = false
            };

            var logoImage = new Image() { IsHitTestVisible = false };

            if (EuropeanWhiteFlagProvider.LogoImage == null)
            {
                    EuropeanWhiteFlagProvider.LogoImage = AdditionalTools.BitmapFromUri(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/EuropeanWhiteFlag.png"));
            }
            logoImage.Source =  EuropeanWhiteFlagProvider.LogoImage;

            border.Child = logoImage;
            this.Content.Content = border;

            // New elements start 10 units from the canvas's top-left corner until saved XML
            // supplies a position.
            Canvas.SetLeft(Content,10);
            Canvas.SetTop(Content,10);

            this.Content.MouseDoubleClick += SelectMouseDown;

            this.configuration = new ImageConfiguration();

            // Print mode skips this wiring, so ParseImageNode also sets the Image's Stretch itself
            // rather than relying on the handler.
            if (printMode == false)
            {
                // Any configuration change copies PictureStretch to the image and raises the
                // content notification.
                this.configuration.PropertyChanged += (s, args)  =>
                {
                    ((Image)((Border)this.Content.Content).Child).Stretch = configuration.PictureStretch;
                    this.RaisePropertyChanged(ContentProperty);
                    
                };

                // The options view model receives this configuration instance, so panel edits
                // trigger the handler above.
                this.optionsControl = new CalteNix.Addax.PlantsManagement.Printing.Controls.ImageOptions();
                ((ImageOptionsViewModel)this.optionsControl.DataContext).Configuration = this.configuration;
            }

            if (dataDescription != null)
                ParseImageNode(dataDescription);
        }

        public string Name
        {
            get
            {
                return "EuropeanWhiteFlag";
            }
        }

        public string DisplayAs
        {
            get
            {
                return "Flaga UE Biała";
            }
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
                this.RaisePropertyChanged(ContentProperty);
            }
        }
      

        public OfferItem Data
        {
            get { return data; }
            set
            {
                data = value;
            }
        }        

      
        /// <summary>
        /// Copies the flag to the Selector.IsSelected attached property on Content, then notifies
        /// IsSelectedProperty.
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                this.isSelected = value;
                if (isSelected)
                    Selector.SetIsSelected(this.Content, true);
                else 
                {
                    Selector.SetIsSelected(this.Content, false);
                }
                this.RaisePropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Drops the green frame, the designer style and double-click selection, so only the
        /// picture is printed.
        /// </summary>
        public void PrepareForPrinting()
        {
            ((Border)this.Content.Content).BorderThickness = new Thickness{Bottom=0,Top=0,Left=0,Right=0};
            this.Content.Style = null;
            this.Content.MouseDoubleClick -= SelectMouseDown;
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
        /// Writes an element named after Name, with Stretch read from the Image and Number in
        /// invariant culture, then Position and Size children. For example, a uniform image gives
        /// Stretch="Uniform". No Rotate child is produced.
        /// </summary>
        private XmlElement GetImageProperties(XmlDocument doc)
        {
            var result = doc.CreateElement(this.Name);
            
            XmlAttribute stretchAttribute = doc.CreateAttribute("Stretch");
            stretchAttribute.Value = ((Image)(this.Content.Content as Border).Child).Stretch.ToString();

            XmlAttribute numberAttribute = doc.CreateAttribute("Number");
            numberAttribute.Value = configuration.PictureNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);

           

            result.Attributes.Append(stretchAttribute);
            result.Attributes.Append(numberAttribute);
           
            result.AppendChild(ProjectSerializationHelper.GetPositionElement(this.Content, doc));
            result.AppendChild(ProjectSerializationHelper.GetSizeElement(this.Content, doc));

            return result;
        }

        private void ParseImageNode(XmlElement element)
        {
            // "Fill" gives Fill. "Uniform" or any other text, for example "UniformToFill", gives
            // Uniform. Without a Stretch attribute the indexer yields null, and this line throws.
            switch (element.Attributes["Stretch"].Value)
            {
                case "Fill":
                    {
                        ((Image)(this.Content.Content as Border).Child).Stretch = Stretch.Fill;
                        configuration.PictureStretch = Stretch.Fill;
                        break;
                    }
                case "Uniform":
                    {
                        ((Image)(this.Content.Content as Border).Child).Stretch = Stretch.Uniform;
                        configuration.PictureStretch = Stretch.Uniform;
                        break;
                    }
                default:
                    {
                        ((Image)(this.Content.Content as Border).Child).Stretch = Stretch.Uniform;
                        configuration.PictureStretch = Stretch.Uniform;
                        break;
                    }
            }

            // Invariant culture mirrors the writer in GetImageProperties. A missing or non-numeric
            // Number throws.
            var number = int.Parse(element.Attributes["Number"].Value, System.Globalization.CultureInfo.InvariantCulture);
           
            configuration.PictureNumber = number;

            // The first descendant with each tag name is used. A Rotate element is applied only if
            // one exists.
            ProjectSerializationHelper.SetElementPosition(this.Content,(XmlElement)element.GetElementsByTagName("Position")[0]);
            ProjectSerializationHelper.SetElementSize(this.Content,(XmlElement)element.GetElementsByTagName("Size")[0]);
            if(element.GetElementsByTagName("Rotate").Count >0)
                  ProjectSerializationHelper.SetElementRotate(this.Content,(XmlElement) element.GetElementsByTagName("Rotate")[0]);

        }

        public Contractor ContractorData
        {
            get; set;
        }

       
    }
}
