/*
 * Base for text items placed on the printing designer canvas. The constructor builds a sized,
 * styled ContentControl holding a green-bordered, wrapping TextBlock that shows DisplayAs, and in
 * designer mode adds double-click selection and a TextOptions panel. Subclasses supply Name, the
 * display text and Data. GetXmlDescription writes the item as an element named after Name with
 * Position, Size and Text children, and passing such an element to the constructor restores font,
 * colour, alignment, position, size and an optional rotation through ParseTextNode.
 * PrepareForPrinting strips the border and the designer style before output.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Xml;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using TextOptions = CalteNix.Addax.PlantsManagement.Printing.Controls.TextOptions;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    /// <summary>
    /// Provider for Text in project.
    /// </summary>
    public abstract class TextProvider : NotifyObjectBase, IContentProvider
    {
        #region propeties consts

        /// <summary>
        /// Names passed to RaisePropertyChanged: Content announces its changes under
        /// ContentProperty, and IsSelected announces its changes under IsSelectedProperty.
        /// </summary>
        public const string ContentProperty = "ContentPlant";
        public const string IsSelectedProperty = "IsSelected";
        public const string DataProperty = "Data";

        #endregion

        /// <summary>
        /// True when the item is built for printing. In that case no options control or mouse
        /// handler is created, and OptionsControl stays null.
        /// </summary>
        protected bool printMode;

        private ContentControl contentControl;
        private bool isSelected;

        protected OfferItem data = null;

        private readonly Control optionsControl;

        /// <summary>
        /// Name and DisplayAs are read here before any subclass constructor body runs, so their
        /// overrides must not depend on state that body sets.
        /// </summary>
        public TextProvider(XmlElement dataDescription = null, bool printMode = false)
        {
            this.printMode = printMode;

            // This local shadows the field; assigning it to Content below stores it in the field
            // and raises the change notification.
            ContentControl contentControl = new ContentControl();

            contentControl.Tag = this.Name;
            contentControl.Style = Application.Current.Resources["DesignerItemStyle"] as Style;
            // The item can shrink to 5 by 5, but it starts at 100 by 40 at canvas position 10,10.
            contentControl.MinHeight = 5;
            contentControl.MinWidth = 5;
            contentControl.Height = 40;
            contentControl.Width = 100;

            Content = contentControl;

            // Add border to content
            var border = new Border
                             {
                                 BorderBrush = new SolidColorBrush(
                                     (Color)ColorConverter.ConvertFromString("#FF43DF36")
                                     ),
                                         
                                 BorderThickness = new System.Windows.Thickness(2),
                                         
                                 IsHitTestVisible = false
                             };

            // Create element
            var text = new TextBlock()
                       {
                           Text = DisplayAs,
                           
                           IsHitTestVisible = false,

                           TextWrapping = TextWrapping.Wrap
                       };

            // ParseTextNode, PrepareForPrinting and CreateTextFieldDescription rely on this
            // nesting of ContentControl, Border and TextBlock, and cast along it.
            border.Child = text;
            Content.Content = border;
            
            Canvas.SetLeft(Content, 10);
            Canvas.SetTop(Content, 10);

            // Add controls for manipulating text properties in printing window. 
            // Should be run only in designer mode
            if (!printMode)
            {
                this.Content.MouseDoubleClick +=
                    new System.Windows.Input.MouseButtonEventHandler(this.SelectMouseDown);

                // The options panel receives the ContentControl and starts with the TextBlock's
                // default font size and family selected.
                optionsControl = new TextOptions(this.Content);
                (OptionsControl as TextOptions).fontSizeCombo.SelectedValue = text.FontSize;
                (OptionsControl as TextOptions).FontFamilyCombo.SelectedValue = text.FontFamily;
            }

            // Parsing runs last, after the options panel exists, because ParseTextNode also
            // updates the panel's combos in designer mode.
            if (dataDescription != null)
                ParseTextNode(dataDescription);
        }

        public abstract string Name { get; }

        public abstract string DisplayAs { get; }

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

        /// <summary>
        /// Determines if data provider is used by printing wizard.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;

                // Copies the flag into the Selector.IsSelected attached property on the
                // ContentControl before notifying listeners.
                if (isSelected)
                    System.Windows.Controls.Primitives.Selector.SetIsSelected((DependencyObject)this.Content, true);
                else
                {
                    System.Windows.Controls.Primitives.Selector.SetIsSelected((DependencyObject)this.Content, false);
                }

                RaisePropertyChanged(IsSelectedProperty);
            }
        }

        public abstract OfferItem Data { get; set; }

        /// <summary>
        /// Get xml element from data provider
        /// </summary>
        /// <param name="doc">Xml data document</param>
        /// <returns>Xml element with all properties for generating data provider.</returns>
        public XmlElement GetXmlDescription(XmlDocument doc)
        {
            return CreateTextFieldDescription(this.Content, doc);
        }

        public virtual Contractor ContractorData { get; set; }

        /// <summary>
        /// Expects the Border built in the constructor as Content's content. It sets the border
        /// thickness to zero and clears the style, leaving only the text visible.
        /// </summary>
        public void PrepareForPrinting()
        {
            ((Border)this.Content.Content).BorderThickness = new Thickness(0);
            this.Content.Style = null;
        }

        /// <summary>
        /// Selects the provider on double click.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void SelectMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Double-click only selects the item; nothing in this class clears the flag again.
            this.IsSelected = true;
        }

        private XmlElement CreateTextFieldDescription(ContentControl control, XmlDocument doc)
        {
            // The element is named after Name, so each subclass writes its own tag. Its children
            // are Position and Size from ProjectSerializationHelper, followed by Text.
            XmlElement element = doc.CreateElement(this.Name);

            element.AppendChild(
                ProjectSerializationHelper.GetPositionElement(control, doc)
                );

            element.AppendChild(
                ProjectSerializationHelper.GetSizeElement(control, doc));

            element.AppendChild(getTextProperties((TextBlock)((Border)control.Content).Child, doc));

            return element;
        }

        /// <summary>
        /// Each attribute holds the WPF ToString text of its value, for example Bold as Bold or
        /// Normal, and FontColor as #AARRGGBB such as #FF000000. Attributes are read back by name,
        /// so their order does not matter.
        /// </summary>
        protected virtual XmlElement getTextProperties(TextBlock block, XmlDocument doc)
        {
            XmlElement textElement = doc.CreateElement("Text");

            XmlAttribute fontFamily = doc.CreateAttribute("FontFamily");
            fontFamily.Value = block.FontFamily.ToString();

            XmlAttribute fontColor = doc.CreateAttribute("FontColor");
            // The cast expects a SolidColorBrush foreground, which ParseTextNode sets in both of
            // its colour branches.
            fontColor.Value = ((SolidColorBrush)block.Foreground).Color.ToString();

            XmlAttribute fontAlign = doc.CreateAttribute("FontAlign");
            fontAlign.Value = block.TextAlignment.ToString();

            XmlAttribute bold = doc.CreateAttribute("Bold");
            bold.Value = block.FontWeight.ToString();

            XmlAttribute italic = doc.CreateAttribute("Italic");
            italic.Value = block.FontStyle.ToString();

            XmlAttribute fontSize = doc.CreateAttribute("FontSize");
            // The size is written in the current culture and read back by double.Parse, which also
            // uses the current culture. A value of 10.5 therefore round-trips only when writing
            // and reading share one decimal separator.
            fontSize.Value = block.FontSize.ToString(System.Globalization.CultureInfo.CurrentCulture);

            textElement.Attributes.Append(fontSize);
            textElement.Attributes.Append(italic);
            textElement.Attributes.Append(bold);
            textElement.Attributes.Append(fontAlign);
            textElement.Attributes.Append(fontColor);
            textElement.Attributes.Append(fontFamily);

            return textElement;
        }

        protected virtual void ParseTextNode(XmlElement element)
        {
            TextBlock textBlock = (TextBlock)((Border)this.Content.Content).Child;

            // GetElementsByTagName searches all descendants and the first match is used. Text,
            // Position and Size are required, while Rotate is applied only when present.
            XmlElement text = (XmlElement)element.GetElementsByTagName("Text")[0];

            string fontFamily = text.Attributes["FontFamily"].Value;

            string rawColor = text.Attributes["FontColor"].Value;

            double size = double.Parse(text.Attributes["FontSize"].Value);

            string rawAlign = text.Attributes["FontAlign"].Value;

            string rawBold = text.Attributes["Bold"].Value;

            string rawItalic = text.Attributes["Italic"].Value;

            textBlock.FontFamily = new FontFamily(fontFamily);
            textBlock.FontSize = size;
            if (!printMode)
            {
                (OptionsControl as TextOptions).fontSizeCombo.SelectedValue = textBlock.FontSize;
                (OptionsControl as TextOptions).FontFamilyCombo.SelectedValue = new FontFamily(fontFamily);
            }

            // Any other value, such as Justify, leaves the block's current alignment unchanged.
            switch (rawAlign)
            {
                case "Right":
                    textBlock.TextAlignment = TextAlignment.Right;
                    break;

                case "Left":
                    textBlock.TextAlignment = TextAlignment.Left;
                    break;

                case "Center":
                    textBlock.TextAlignment = TextAlignment.Center;
                    break;
            }

            // A null result falls back to black. Otherwise the colour goes to the block and, in
            // designer mode, also to the colour combo.
            object color = ColorConverter.ConvertFromString(rawColor);

            if (color != null)
            {
                Color fontColor = (Color)color;
                if (!printMode)
                    ((TextOptions)OptionsControl).fontColorCombo.SetSelectedColor(fontColor);

                textBlock.Foreground = new SolidColorBrush(fontColor);
            }
            else
            {
                textBlock.Foreground = new SolidColorBrush(Colors.Black);
            }

            // Any weight other than exactly Bold, such as SemiBold, is read back as Normal.
            // Likewise any style but Italic, such as Oblique, becomes Normal.
            textBlock.FontWeight = rawBold.Equals("Bold") ? FontWeights.Bold : FontWeights.Normal;

            textBlock.FontStyle = rawItalic.Equals("Italic") ? FontStyles.Italic : FontStyles.Normal;


            // Position and size are applied to the ContentControl, not the TextBlock, matching how
            // CreateTextFieldDescription wrote them.
            ProjectSerializationHelper.SetElementPosition(
                this.Content, (XmlElement)element.GetElementsByTagName("Position")[0]);

            ProjectSerializationHelper.SetElementSize(
                this.Content, (XmlElement)element.GetElementsByTagName("Size")[0]);

            if (element.GetElementsByTagName("Rotate").Count > 0)
                ProjectSerializationHelper.SetElementRotate(
                    this.Content, (XmlElement)element.GetElementsByTagName("Rotate")[0]);
        }
    }
}
