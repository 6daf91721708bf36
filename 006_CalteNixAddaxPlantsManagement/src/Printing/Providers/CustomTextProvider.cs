using System.Linq;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls.ViewModels;
using System.Windows.Media;
using System.Windows;
using System.Globalization;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    /// <summary>
    /// Klasa reprezentująca zakres danych do przechowywania 
    /// ustawień i danych własnej treści na wzorcu.
    /// </summary>
    public class CustomTextProvider : TextProvider
    {
        /// <summary>
        /// Konstruktor Ustalający domyślne właściwości kontrolek.
        /// </summary>
        /// <param name="description"></param>
        public CustomTextProvider(XmlElement description = null, bool printMode = false)
            : base(description, printMode)
        {
            // The content box for typing the text is shown only outside print mode.
            if(!printMode) ((Printing.Controls.TextOptions)this.OptionsControl).ShowContentBox();
        }

        #region PROPERTIES

        /// <summary>
        /// Właściwość dostarcza dane.
        /// </summary>
        public override OfferItem Data
        {
            get { return data; }

            set
            {
                // The offer item does not change the text; it is set from the template in
                // ParseTextNode.
                data = value;

                RaisePropertyChanged(DataProperty);
                RaisePropertyChanged(ContentProperty);
            }
        }

        /// <summary>
        /// Właściwość określająca identyfikator kontrolki.
        /// </summary>
        public override string Name
        {
            get { return "CustomText"; }
        }

        /// <summary>
        /// Właściwość opisująca sposób wyświetlania kontrolki.
        /// </summary>
        public override string DisplayAs
        {
            get { return "Dowolny tekst"; }
        }
        #endregion

        #region SERIALIZATION

        protected override XmlElement getTextProperties(TextBlock block, XmlDocument doc)
        {
            XmlElement textNode = base.getTextProperties(block, doc);

            XmlAttribute customAttr = doc.CreateAttribute("CustomContent");
            // The typed text is stored as the CustomContent attribute on top of the base text
            // properties.
            customAttr.Value = block.Text.ToString(CultureInfo.CurrentCulture);

            textNode.Attributes.Append(customAttr);

            return textNode;
        }

        /// <summary>
        /// Metoda parsuje własności dowolnej treści.
        /// Ustawiane są: kolor czcionki, zawartość itp.
        /// </summary>
        /// <param name="element">
        /// Węzeł Xml zawierajacy opis textWzorca.
        /// </param>
        protected override void ParseTextNode(XmlElement element)
        {
            // Base parsing runs first, then the text from CustomContent is applied to the same
            // TextBlock.
            base.ParseTextNode(element);

            TextBlock block = (TextBlock)((Border)Content.Content).Child;
            // Requires a descendant named Text carrying a CustomContent attribute; the first one
            // found is used.
            XmlElement customContent = (XmlElement)element.GetElementsByTagName("Text")[0];

            string content = customContent.Attributes["CustomContent"].Value;
            block.Text = content;

            // In print mode the content box is left untouched.
            if(!printMode) ((Printing.Controls.TextOptions)this.OptionsControl).ContentBox.Text = content;
        }

        #endregion
    }
}
