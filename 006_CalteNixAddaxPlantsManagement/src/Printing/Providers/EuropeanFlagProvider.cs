/*
 * Places a fixed flag picture on the print layout canvas as a selectable, resizable element, and
 * saves and restores its stretch mode, number, position and size as XML. The constructor builds a
 * ContentControl holding a Border around an Image. Outside print mode it then links an
 * ImageConfiguration to an options panel, so edits there change the image's Stretch while the user
 * works. Double-clicking the element sets IsSelected, and PrepareForPrinting strips the frame,
 * style and click handler before output. Loading from XML runs last in the constructor, after the
 * visual tree and the configuration exist, because parsing writes into both.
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
    public class EuropeanFlagProvider : NotifyObjectBase, IContentProvider
    {
        
        /// <summary>
        /// Shared by every instance and loaded on the first construction only, so later flags reuse
        /// the same bitmap.
        /// </summary>
        public static BitmapImage LogoImage = null;        

        /// <summary>
        /// These are names passed to RaisePropertyChanged. ContentProperty's value is
        /// "ContentPlant", so subscribers must match that exact string.
        /// </summary>
        public const string ContentProperty = "ContentPlant";
        public const string IsSelectedProperty = "IsSelected";
        public const string DataProperty = "Data";

        private ImageConfiguration configuration;
        private ContentControl contentControl;
        private bool isSelected = false;

        
        protected OfferItem data =null;

        /// <summary>
        /// Stays null in print mode, because the options panel is created only when printMode is
        /// false.
        /// </summary>
        private readonly Control optionsControl;
   
        public EuropeanFlagProvider(XmlElement dataDescription = null, bool printMode = false)
        {
            // This local shadows the field. Assigning it through the Content setter below stores
            // it and raises the ContentProperty notification.
            var contentControl = new ContentControl();
            contentControl.Tag = this.Name;
            contentControl.Style = Application.Current.Resources["DesignerItemStyle"] as Style;
            contentControl.MinHeight = 5;
            contentControl.MinWidth = 5;
            // The element starts at 100 by 40 and can be resized down to no less than 5 by 5.
            contentControl.Height = 40;
            contentControl.Width = 100;
            this.Content = contentControl;

            // Neither the border nor the image takes part in hit testing, so mouse input is left
            // to the ContentControl and its style.
            var border = new Border()
            {
                BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43DF36")),
                BorderThickness = new System.Windows.Thickness(2),
                IsHitTestVisible = false
            };

            var logoImage = new Image() { IsHitTestVisible = false };

            if (EuropeanFlagProvider.LogoImage == null)
            {
                    EuropeanFlagProvider.LogoImage = AdditionalTools.BitmapFromUri(new Uri("pack://application:,,,/CalteNix.Addax.PlantsManagement;component/Images/EuropeanFlag.png"));
            }
            logoImage.Source =  EuropeanFlagProvider.LogoImage;

            border.Child = logoImage;
            this.Content.Content = border;

            // Each new element starts 10 units from the canvas's top-left corner until XML
            // restores a saved position.
            Canvas.SetLeft(Content,10);
            Canvas.SetTop(Content,10);

            this.Content.MouseDoubleClick += SelectMouseDown;

            this.configuration = new ImageConfiguration();

            // In print mode nothing follows configuration changes, which is why ParseImageNode
            // also writes Stretch onto the Image directly.
            if (printMode == false)
            {
                // On any configuration change, copies the chosen stretch to the image and
                // announces that the content changed.
                this.configuration.PropertyChanged += (s, args)  =>
                {
                    ((Image)((Border)this.Content.Content).Child).Stretch = configuration.PictureStretch;
                    this.RaisePropertyChanged(ContentProperty);
                    
                };

                // The panel's view model gets this same configuration object, so edits made there
                // reach the handler above.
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
                return "EuropeanFlag";
            }
        }

        public string DisplayAs
        {
            get
            {
                return "Flaga UE";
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
        /// Mirrors the flag onto the Selector.IsSelected attached property of Content, then raises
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
        /// Removes the green frame, the designer style and double-click selection, so the printed
        /// element shows only the picture.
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
        /// The element is named after Name. Stretch is read from the Image itself and Number is
        /// written in invariant culture, followed by Position and Size children. For example, a
        /// filled image gives Stretch="Fill". No Rotate child is written here.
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
            // Only "Fill" maps to Fill. "Uniform" and any other value, such as "None", become
            // Uniform. A missing Stretch attribute makes the indexer return null, and this line
            // throws.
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

            // Uses invariant culture to match how GetImageProperties writes the value. A missing
            // or non-integer Number throws.
            var number = int.Parse(element.Attributes["Number"].Value, System.Globalization.CultureInfo.InvariantCulture);
           
            configuration.PictureNumber = number;

            // GetElementsByTagName searches all descendants and the first match is used. Rotate is
            // applied only when present.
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
