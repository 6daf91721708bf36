/*
 * Provides a draggable designer element that turns the offer item's offer code into a Code 128
 * barcode with checksum, drawn 60 units high. Construction builds a ContentControl wrapping a
 * framed Image with a placeholder. It connects an ImageConfiguration shared with the ImageOptions
 * panel, and it applies any stored stretch, position, size and rotation from a template node.
 * Setting Data swaps the placeholder for the drawn barcode when the code is not blank. Saving
 * emits an element tagged "Barcode128OfferCode", and printing preparation strips the designer
 * frame, style and double-click selection.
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
    public class Barcode128OfferProvider : NotifyObjectBase, IContentProvider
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
        public Barcode128OfferProvider(XmlElement dataDescription = null)
        {
            #region tworzenie zmiennej content

            // Content must exist before the configuration handler or ParseImageNode run, since
            // both reach the Image through Content.Content. Its private setter raises
            // ContentProperty.
            Content = new ContentControl();
            // The tag carries the fixed Name that is also used as the saved XML element name.
            Content.Tag = Name;
            // A missing "DesignerItemStyle" resource leaves Style null, because of the as-cast.
            Content.Style = Application.Current.Resources["DesignerItemStyle"] as Style;
            ;
            // The minimums of 5 stop resizing down to zero. The 100 by 40 size holds until a
            // template size is applied.
            Content.MinHeight = 5;
            Content.MinWidth = 5;
            Content.Height = 40;
            Content.Width = 100;
            // The green 2-unit frame is only for design time, and PrepareForPrinting zeroes it.
            // Neither the Border nor the Image takes hit tests, so double-clicks land on the
            // ContentControl.
            Border b = new Border()
            {
                BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF43DF36")),
                BorderThickness = new Thickness(2),
                IsHitTestVisible = false,
            };
            // This placeholder is shown until a non-blank offer code is assigned, and it is shown
            // again for blank codes.
            Image img = new Image()
            {
                Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/barCode.png")),
                IsHitTestVisible = false,
            };
            b.Child = img;
            this.Content.Content = b;
            // New elements are placed at 10,10 on a parent Canvas.
            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);
            // This handler is removed again in PrepareForPrinting.
            Content.MouseDoubleClick += SelectMouseDown;
            #endregion

            #region tworzenie konfiguracji

            this.configuration = new ImageConfiguration();
            // The number field is hidden for this element, while PictureNumber is still saved.
            this.configuration.ImageNumberVisible = Visibility.Hidden;
            // Any change on the configuration re-applies PictureStretch to the Image and re-raises
            // ContentProperty.
            this.configuration.PropertyChanged += (s, args) =>
            {
                ((Image)((Border)Content.Content).Child).Stretch = this.configuration.PictureStretch;

                this.RaisePropertyChanged(ContentProperty);
            };

            #endregion

            // The panel's view model shares this configuration object, so stretch edits in the
            // panel reach the handler above.
            this.optionsControl = new ImageOptions();
            ((ImageOptionsViewModel)this.optionsControl.DataContext).Configuration = this.configuration;

            // This runs last among the setup steps that need Content and configuration, because it
            // writes into both.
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
            // Written to templates as the element name, so a different value produces differently
            // tagged XML.
            get { return "Barcode128OfferCode"; }
        }
        /// <summary>
        /// Właściwość opisująca sposób wyświetlania kontrolki.
        /// </summary>
        public string DisplayAs
        {
            get { return "Kod128 z kodu oferty"; }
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
                // Only the constructor assigns this.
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

                // The item is kept before drawing and must not be null, since OfferCode is read
                // straight away.
                data = value;

                // The height passed to Draw for the bars.
                int height = 60;
                // Zen.Barcode's Code 128 drawer that adds the checksum symbol.
                Code128BarcodeDraw barcodeDraw = BarcodeDrawFactory.Code128WithChecksum;

                // A blank or whitespace offer code shows the placeholder; both notifications still
                // fire.
                ((Image)((Border)Content.Content).Child).Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/barCode.png"));
                // A non-blank code is drawn to a System.Drawing image and converted by
                // AdditionalTools into a WPF source. For example, "OF-17" is accepted here,
                // because Code 128 is not limited to digits.
                if (!string.IsNullOrWhiteSpace(data.OfferCode))
                {
                    ((Image)((Border)Content.Content).Child).Source = AdditionalTools.GetImageSourceFromDrawingImage(barcodeDraw.Draw(data.OfferCode, height));
                }

                // Listeners are told about both Data and Content on every assignment.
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
                // Content's attached Selector.IsSelected is kept equal to the field, and the
                // notification is raised even without a change.
                if (isSelected) Selector.SetIsSelected(Content, true);
                else
                    Selector.SetIsSelected(Content, false);
                RaisePropertyChanged(IsSelectedProperty);
            }
        }

        /// <summary>
        /// Zero frame thickness, no style and no double-click handler make the element print-ready.
        /// No code here reverses these steps.
        /// </summary>
        public void PrepareForPrinting()
        {
            ((Border)Content.Content).BorderThickness = new Thickness(0);
            Content.Style = null;
            Content.MouseDoubleClick -= SelectMouseDown;
        }

        /// <summary>
        /// Serialization is delegated to GetImageProperties.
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
            // Clicks can only select the element. Deselection has to come from elsewhere.
            IsSelected = true;
        }

        #region SERIALIZATION
        private XmlElement GetImageProperties(XmlDocument doc)
        {
            // The tag comes from Name, so it reads "Barcode128OfferCode".
            XmlElement imageNode = doc.CreateElement(Name);

            XmlAttribute stretchAttr = doc.CreateAttribute("Stretch");
            // The Image's own Stretch is saved by enum name.
            stretchAttr.Value = ((Image)((Border)Content.Content).Child).Stretch.ToString();

            XmlAttribute numberAttr = doc.CreateAttribute("Number");
            // Invariant culture gives the same digits in every locale.
            numberAttr.Value = this.configuration.PictureNumber.ToString(CultureInfo.InvariantCulture);

            imageNode.Attributes.Append(stretchAttr);
            imageNode.Attributes.Append(numberAttr);

            // These are child elements that ParseImageNode later finds by tag name.
            imageNode.AppendChild(ProjectSerializationHelper.GetPositionElement(Content, doc));
            imageNode.AppendChild(ProjectSerializationHelper.GetSizeElement(Content, doc));

            return imageNode;
        }

        private void ParseImageNode(XmlElement element)
        {
            #region Attributes
            // Without this attribute, stretch stays at its default in both the Image and the
            // configuration.
            if (element.Attributes["Stretch"] != null)
            {
                // The Image and the configuration receive the same value. Only "Fill" maps to
                // Fill, and every other text, such as "UniformToFill", becomes Uniform.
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

            // Only the first Position and the first Size found anywhere below the node are used.
            ProjectSerializationHelper.SetElementPosition(Content, (XmlElement)element.GetElementsByTagName("Position")[0]);
            ProjectSerializationHelper.SetElementSize(Content, (XmlElement)element.GetElementsByTagName("Size")[0]);
            // Rotation is applied only when a Rotate element is present.
            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(Content, (XmlElement)element.GetElementsByTagName("Rotate")[0]);
            #endregion
        }
        #endregion
    }
}
