/*
 * Supplies a movable label-designer element that prints the offer item's serial number as a Code
 * 128 barcode with checksum. The constructor builds a ContentControl that holds a green-bordered
 * Image showing a placeholder picture. It links an ImageConfiguration to an ImageOptions panel so
 * stretch edits reach that image, and it restores stretch, position, size and rotation from a
 * template node when one is given. Assigning Data redraws the picture, and GetXmlDescription
 * writes the element back as XML under its Name. PrepareForPrinting removes the design-time frame,
 * style and double-click handling before output.
 */
using System;
using System.Linq;
using BarcodeLib;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Globalization;
using Zen.Barcode;


namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    /// <summary>
    /// Klasa reprezentująca zakres danych do przechowywania 
    /// ustawień i danych obrazka 2D ze zdjęciem dokumentów
    /// i elementów wystawienia.
    /// </summary>
    public class Barcode128IdCodeProvider : NotifyObjectBase, IContentProvider
    {
        /// <summary>Odwołanie do właściwości z kontrolą wyglądu.</summary>
        public const string ContentProperty = "ContentPlant";
        /// <summary>Odwołanie do właściwości z informacją o aktywnowści.</summary>
        public const string IsSelectedProperty = "IsSelected";
        /// <summary>Odwołanie do właściwości z danymi.</summary>
        public const string DataProperty = "Data";
        #region Fields
        /// <summary>Zmienna określająca właściwości zdjęcia.</summary>
        private ImageConfiguration configuration;
        /// <summary>Zmienna ze sterującym wyglądem.</summary>
        private ContentControl contentControl;
        /// <summary>Zmienna określająca czy jest aktywna.</summary>
        private bool isSelected;
        /// <summary>Zmienna z danymi.</summary>
        protected OfferItem data;

        //Controls containing viewItems representations of properties for particular image
        /// <summary>Zmienna z sterującym opcjami zdjęcia.</summary>
        private readonly Control optionsControl;

        /// <summary>Zmienna ze obiektem reprezentującym dekraptor kodu kreskowego.</summary>
        private Barcode barcodeGenerator;

        #endregion

        /// <summary>
        /// Konstruktor Ustalający domyślne właściwości kontrolek.
        /// </summary>
        /// <param name="dataDescription">Opis danych z pliku wzorca.</param>
        public Barcode128IdCodeProvider(XmlElement dataDescription = null)
        {
            #region tworzenie zmiennej content

            // Content is created first because every later step, including the configuration
            // handler and ParseImageNode, reaches the image through Content.Content cast to Border
            // and then to Image. The private setter also raises the ContentProperty notification.
            Content = new ContentControl();
            // The tag holds the same fixed Name string that GetImageProperties uses as the XML
            // element name, so changing Name also changes what saved templates contain.
            Content.Tag = Name;
            // If the application resources have no "DesignerItemStyle", the as-cast yields null
            // and the control is left without a style.
            Content.Style = Application.Current.Resources["DesignerItemStyle"] as Style;
            ;
            // The 5-unit minimums keep the element from being resized to nothing. The 100 by 40
            // size is only a starting value until a template size is applied.
            Content.MinHeight = 5;
            Content.MinWidth = 5;
            Content.Height = 40;
            Content.Width = 100;
            // The 2-unit green frame marks the element on the design surface, and
            // PrepareForPrinting sets its thickness to 0. The Border and the Image are not
            // hit-test visible, so mouse input falls to the ContentControl, where the double-click
            // handler is attached.
            Border b = new Border()
            {
                BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43DF36")),
                BorderThickness = new Thickness(2),
                IsHitTestVisible = false,
            };
            // This is the same placeholder URI that the Data setter puts back before it tries to
            // draw a barcode.
            Image img = new Image()
            {
                Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/barCode.png")),
                IsHitTestVisible = false,
            };
            b.Child = img;
            this.Content.Content = b;
            // New elements start 10 units from the left and top of a parent Canvas.
            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);
            // Double-clicking selects the element. PrepareForPrinting detaches this handler.
            Content.MouseDoubleClick += SelectMouseDown;
            #endregion

            #region tworzenie konfiguracji

            this.configuration = new ImageConfiguration();
            // This element hides its number field. PictureNumber is still written to XML as the
            // "Number" attribute.
            this.configuration.ImageNumberVisible = Visibility.Hidden;
            // The handler reacts to any property change on the configuration, not only a stretch
            // change. Each time, it copies PictureStretch onto the Image and raises
            // ContentProperty.
            this.configuration.PropertyChanged += (s, args) =>
            {
                ((Image)((Border)Content.Content).Child).Stretch = this.configuration.PictureStretch;

                this.RaisePropertyChanged(ContentProperty);
            };

            #endregion

            // The options panel's view model receives this same configuration instance, so edits
            // made in the panel fire the handler above.
            this.optionsControl = new ImageOptions();
            ((ImageOptionsViewModel)this.optionsControl.DataContext).Configuration = this.configuration;

            // Parsing has to come after Content and configuration exist, because ParseImageNode
            // writes stretch into both of them and position and size into Content.
            if (dataDescription != null) ParseImageNode(dataDescription);

            barcodeGenerator = new Barcode()
            {
                Alignment = AlignmentPositions.CENTER,
                BackColor = System.Drawing.Color.White,
                ForeColor = System.Drawing.Color.Black,

                EncodedType = TYPE.EAN13,
                IncludeLabel = false,
            };
        }

        #region PER-PROJECT PROPERTIES
        /// <summary>
        /// Właściwość określająca dane o kontrachencie.
        /// </summary>
        public Contractor ContractorData { get; set; }
        #endregion
        #region BASIC PROVIDER'S CONFIGURATION // implements IContentProvider
        /// <summary>
        /// Właściwość określająca identyfikator kontrolki.
        /// </summary>
        public string Name
        {
            // Written as the XML element name and stored in Content.Tag.
            get { return "Barcode128IdCode"; }
        }
        /// <summary>
        /// Właściwość opisująca sposób wyświetlania kontrolki.
        /// </summary>
        public string DisplayAs
        {
            get { return "Kod128 z kodu identyfikacyjnego"; }
        }
        /// <summary>
        /// Właściwość opisująca opcje kontrolki.
        /// </summary>
        public Control OptionsControl
        {
            get { return this.optionsControl; }
        }
        /// <summary>
        /// Właściwość opisująca wygląd kontrolki.
        /// </summary>
        public ContentControl Content
        {
            get
            {
                // The only assignment to Content is in the constructor, so this control lives as
                // long as the provider does.
                return this.contentControl;
            }
            private set
            {
                this.contentControl = value;

                this.RaisePropertyChanged(ContentProperty);
            }
        }

        /// <summary>
        /// Właściwość dostarcza dane.
        /// </summary>
        public OfferItem Data
        {
            get { return data; }

            set
            {

                // The new item is stored before drawing. It must not be null, because its
                // SerialNumber is read without a check.
                data = value;

                // The bar height that is passed to Draw together with the text.
                int height = 60;
                // Zen.Barcode's Code 128 drawer, which appends the checksum symbol itself.
                Code128BarcodeDraw barcodeDraw = BarcodeDrawFactory.Code128WithChecksum;

                // A blank or whitespace serial number shows the placeholder; notifications are
                // raised either way.
                ((Image)((Border)Content.Content).Child).Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/barCode.png"));
                // Draw returns a System.Drawing image, and AdditionalTools converts it into a WPF
                // image source for the Image.
                if (!string.IsNullOrWhiteSpace(data.SerialNumber))
                {
                    ((Image)((Border)Content.Content).Child).Source = AdditionalTools.GetImageSourceFromDrawingImage(barcodeDraw.Draw(data.SerialNumber, height));
                }

                // Both notifications are raised on every assignment, even when only the
                // placeholder is shown.
                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        /// <summary>
        /// Właściwość określająca aktywność.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The attached Selector.IsSelected value on Content is set to match in both
                // branches. The notification fires even when the value is unchanged.
                isSelected = value;
                if (isSelected) Selector.SetIsSelected(Content, true);
                else
                    Selector.SetIsSelected(Content, false);
                RaisePropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Dropping the frame thickness, the designer style and the double-click handler readies
        /// the element for output. Nothing in this class restores them, so the element stays in
        /// print form afterwards.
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

        #endregion

        /// <summary>
        /// Metoda zdarzeniowa wywoływana po podwójnym kliknięciu myszy.
        /// Ustawia zmienną "IsSelected" na prawdę.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click only ever sets the selection to true. Nothing in this class clears it
            // on a click.
            IsSelected = true;
        }

        #region SERIALIZATION
        private XmlElement GetImageProperties(XmlDocument doc)
        {
            // The element is named after Name, so each provider type writes its own tag.
            XmlElement imageNode = doc.CreateElement(Name);

            XmlAttribute stretchAttr = doc.CreateAttribute("Stretch");
            // Stretch is read from the Image, not from the configuration. The enum's name, such as
            // "Fill", is what gets stored.
            stretchAttr.Value = ((Image)((Border)Content.Content).Child).Stretch.ToString();

            XmlAttribute numberAttr = doc.CreateAttribute("Number");
            // Invariant culture keeps the number text the same whatever the user's locale.
            numberAttr.Value = this.configuration.PictureNumber.ToString(CultureInfo.InvariantCulture);

            imageNode.Attributes.Append(stretchAttr);
            imageNode.Attributes.Append(numberAttr);

            // Position and Size go in as child elements. ParseImageNode finds them by tag name, so
            // their order does not matter when they are read.
            imageNode.AppendChild(ProjectSerializationHelper.GetPositionElement(Content, doc));
            imageNode.AppendChild(ProjectSerializationHelper.GetSizeElement(Content, doc));

            return imageNode;
        }

        private void ParseImageNode(XmlElement element)
        {
            #region Attributes
            // Without a Stretch attribute, both the Image and the configuration keep their
            // defaults.
            if (element.Attributes["Stretch"] != null)
            {
                switch (element.Attributes["Stretch"].Value)
                {
                    // The Image and the configuration are set together so they stay in agreement.
                    // For example, "Fill" gives Fill, while "None" or "UniformToFill" fall through
                    // to the default branch and become Uniform.
                    case "Fill":
                        ((Image)((Border)Content.Content).Child).Stretch = Stretch.Fill;
                        configuration.PictureStretch = Stretch.Fill;
                        break;
                    case "Uniform":
                        ((Image)((Border)Content.Content).Child).Stretch = Stretch.Uniform;
                        configuration.PictureStretch = Stretch.Uniform;
                        break;
                    default:
                        //for backward compability
                        ((Image)((Border)Content.Content).Child).Stretch = Stretch.Uniform;
                        configuration.PictureStretch = Stretch.Uniform;
                        break;
                }
            }

            // GetElementsByTagName searches all descendants, and only the first Position and the
            // first Size element are applied.
            ProjectSerializationHelper.SetElementPosition(Content, (XmlElement)element.GetElementsByTagName("Position")[0]);
            ProjectSerializationHelper.SetElementSize(Content, (XmlElement)element.GetElementsByTagName("Size")[0]);
            // Rotate is optional and is applied only when at least one Rotate element exists.
            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(Content, (XmlElement)element.GetElementsByTagName("Rotate")[0]);
            #endregion
        }
        #endregion
    }
}
