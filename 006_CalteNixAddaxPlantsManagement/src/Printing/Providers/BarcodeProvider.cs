/*
 * Offers a designer element that renders an offer code of exactly 13 digits as an EAN-13 barcode
 * through BarcodeLib. Its constructor creates a ContentControl around a framed placeholder Image,
 * ties an ImageConfiguration to the ImageOptions panel for stretch, and restores layout from a
 * template node when one is supplied. Only after that does it configure the Barcode encoder with
 * centered black-on-white bars and no text label. Assigning Data resets the placeholder, then
 * encodes the code when it is not blank and matches the 13-digit pattern. The same members handle
 * serializing to a "Barcode" element and preparing for print.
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

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    /// <summary>
    /// Klasa reprezentująca zakres danych do przechowywania 
    /// ustawień i danych obrazka 2D ze zdjęciem dokumentów
    /// i elementów wystawienia.
    /// </summary>
    public class BarcodeProvider : NotifyObjectBase, IContentProvider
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
        public BarcodeProvider(XmlElement dataDescription = null)
        {
            #region tworzenie zmiennej content

            // Everything after this, including the configuration handler and ParseImageNode,
            // reaches the Image through Content. The private setter raises ContentProperty.
            Content = new ContentControl();
            // Name doubles as the tag and as the saved XML element name.
            Content.Tag = Name;
            // If the resource is absent, the as-cast leaves Style null.
            Content.Style = Application.Current.Resources["DesignerItemStyle"] as Style;
            
            // The 5-unit floor prevents zero-size resizing. The 100 by 40 size is the start size
            // until a template size is applied.
            Content.MinHeight = 5;
            Content.MinWidth = 5;
            Content.Height = 40;
            Content.Width = 100;
            // The green frame shows the element on the design canvas and is thinned to 0 by
            // PrepareForPrinting. Both visuals ignore hit tests so the ContentControl receives the
            // double-click.
            Border b = new Border()
            {
                BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43DF36")),
                BorderThickness = new Thickness(2),
                IsHitTestVisible = false,
            };
            // The placeholder stays visible until a valid 13-digit code is assigned.
            Image img = new Image()
            {
                Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/barCode.png")),
                IsHitTestVisible = false,
            };
            b.Child = img;
            this.Content.Content = b;
            // Starts 10 units in from the left and top of a parent Canvas.
            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);
            // Double-click selection, detached in PrepareForPrinting.
            Content.MouseDoubleClick += SelectMouseDown;
            #endregion

            #region tworzenie konfiguracji

            // The number field is hidden for this element, yet PictureNumber is still written out.
            this.configuration = new ImageConfiguration();
            this.configuration.ImageNumberVisible = Visibility.Hidden;
            // Fires on any configuration change and copies PictureStretch to the Image before
            // raising ContentProperty.
            this.configuration.PropertyChanged += (s, args) =>
            {
                ((Image)((Border)Content.Content).Child).Stretch = this.configuration.PictureStretch;

                this.RaisePropertyChanged(ContentProperty);
            };

            #endregion

            // The panel's view model holds the same configuration, so panel edits trigger the
            // handler above.
            this.optionsControl = new ImageOptions();
            ((ImageOptionsViewModel)this.optionsControl.DataContext).Configuration = this.configuration;

            // Needs Content and configuration in place, since it sets stretch on both and position
            // and size on Content.
            if (dataDescription != null) ParseImageNode(dataDescription);

            // The encoder is created in the constructor, so it is ready before Data can be
            // assigned. CENTER alignment, white background, black bars and IncludeLabel false
            // produce bars without human-readable digits.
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
            // Also the XML element name written by GetImageProperties.
            get { return "Barcode"; }
        }
        /// <summary>
        /// Właściwość opisująca sposób wyświetlania kontrolki.
        /// </summary>
        public string DisplayAs
        {
            // The label text names the EAN-13 format that the Data setter encodes.
            get { return "Kod kreskowy EAN13"; }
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
                return this.contentControl;
            }
            private set
            {
                // Assigned only once, in the constructor.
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
                // The item is stored first and must not be null, since OfferCode is read without a
                // check.
                data = value;

                // Only an offer code of exactly 13 digits reaches the encoder; 12 digits, or any
                // space or letter, shows the placeholder.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^[0-9]{13}$");

                ((Image)((Border)Content.Content).Child).Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/barCode.png"));
                // The blank check comes before the regex, so a null OfferCode never reaches Match.
                if (!string.IsNullOrWhiteSpace(data.OfferCode))
                {
                    // For example, "5901234123457" has 13 digits and is encoded with
                    // Encode(TYPE.EAN13, ...). The resulting System.Drawing image is converted
                    // into a WPF source by AdditionalTools.
                    if (regex.Match(data.OfferCode).Success)
                    {

                        ((Image)((Border)Content.Content).Child).Source = AdditionalTools.GetImageSourceFromDrawingImage(barcodeGenerator.Encode(TYPE.EAN13, data.OfferCode));
                    }
                }

                // Both notifications fire on every assignment, whether or not a barcode was
                // produced.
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
                isSelected = value;
                // Content's attached Selector.IsSelected mirrors the field. The change
                // notification is raised unconditionally.
                if (isSelected) Selector.SetIsSelected(Content, true);
                else
                    Selector.SetIsSelected(Content, false);
                RaisePropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Zero frame thickness, a cleared style and the removed handler leave the element in print
        /// form. This class has nothing that undoes them.
        /// </summary>
        public void PrepareForPrinting()
        {
            ((Border)Content.Content).BorderThickness = new Thickness(0);
            Content.Style = null;
            Content.MouseDoubleClick -= SelectMouseDown;
        }

        /// <summary>
        /// Delegates to GetImageProperties.
        /// </summary>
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
            // Double-click can only select. Nothing here deselects.
            IsSelected = true;
        }

        #region SERIALIZATION
        private XmlElement GetImageProperties(XmlDocument doc)
        {
            // The element is tagged "Barcode" through Name.
            XmlElement imageNode = doc.CreateElement(Name);

            XmlAttribute stretchAttr = doc.CreateAttribute("Stretch");
            // The Image's actual Stretch is stored as its enum name.
            stretchAttr.Value = ((Image)((Border)Content.Content).Child).Stretch.ToString();

            XmlAttribute numberAttr = doc.CreateAttribute("Number");
            // Invariant formatting keeps the saved number locale-independent.
            numberAttr.Value = this.configuration.PictureNumber.ToString(CultureInfo.InvariantCulture);

            imageNode.Attributes.Append(stretchAttr);
            imageNode.Attributes.Append(numberAttr);

            // Position and Size child elements, read back by tag name rather than by order.
            imageNode.AppendChild(ProjectSerializationHelper.GetPositionElement(Content, doc));
            imageNode.AppendChild(ProjectSerializationHelper.GetSizeElement(Content, doc));

            return imageNode;
        }

        private void ParseImageNode(XmlElement element)
        {
            #region Attributes
            // An absent Stretch attribute leaves both the Image and the configuration at their
            // defaults.
            if (element.Attributes["Stretch"] != null)
            {
                // The Image and the configuration are kept in step. "Fill" keeps Fill, while
                // "Uniform", "None", "UniformToFill" or any other text ends as Uniform.
                switch (element.Attributes["Stretch"].Value)
                {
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

            // Takes the first matching Position and Size among all descendants.
            ProjectSerializationHelper.SetElementPosition(Content, (XmlElement)element.GetElementsByTagName("Position")[0]);
            ProjectSerializationHelper.SetElementSize(Content, (XmlElement)element.GetElementsByTagName("Size")[0]);
            // The optional Rotate element is used only when one exists.
            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(Content, (XmlElement)element.GetElementsByTagName("Rotate")[0]);
            #endregion
        }
        #endregion
    }
}
