// Stand-in for the Xceed Extended WPF Toolkit's DateTimePicker: a text box showing the nullable
// date and time Value (current culture), with a button that drops down a calendar to pick the
// date; picking keeps the time of day. Text typed into the box is read when the box is left or
// Enter is pressed; an emptied box clears Value. The look is built in code.
using System;
using CultureInfo = System.Globalization.CultureInfo;
using DateTimeStyles = System.Globalization.DateTimeStyles;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Applies its code-built template as a local value from the constructor, so a Style or theme
    /// setter for Template is outranked and ignored, unlike Xceed's DateTimePicker, which takes its
    /// look from its theme and can be restyled.
    /// </summary>
    public class DateTimePicker : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        private static readonly ControlTemplate template = CreateTemplate();

        private TextBox textBox;
        private Calendar calendar;
        private Popup popup;

        static DateTimePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DateTimePicker), new FrameworkPropertyMetadata(typeof(DateTimePicker)));
            // Tabbing goes straight to the inner text box; Focus() on the control is passed on to it.
            IsTabStopProperty.OverrideMetadata(typeof(DateTimePicker), new FrameworkPropertyMetadata(false));
        }

        public DateTimePicker()
        {
            Template = template;
        }

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            calendar = GetTemplateChild("PART_Calendar") as Calendar;
            popup = GetTemplateChild("PART_Popup") as Popup;

            if (textBox != null)
            {
                textBox.LostFocus += (s, e) => ReadText();
                textBox.KeyDown += (s, e) =>
                {
                    if (e.Key == Key.Enter)
                        ReadText();
                };
            }
            if (calendar != null)
                calendar.SelectedDatesChanged += CalendarSelectedDatesChanged;
            if (popup != null)
                popup.Opened += (s, e) =>
                {
                    calendar.SelectedDate = Value.HasValue ? Value.Value.Date : (DateTime?)null;
                    calendar.DisplayDate = Value.HasValue ? Value.Value : DateTime.Today;
                };

            ShowValue();
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e.OriginalSource == this && textBox != null)
                textBox.Focus();
        }

        private void CalendarSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!popup.IsOpen || !calendar.SelectedDate.HasValue)
                return;

            var time = Value.HasValue ? Value.Value.TimeOfDay : TimeSpan.Zero;
            SetCurrentValue(ValueProperty, calendar.SelectedDate.Value.Date + time);
            popup.IsOpen = false;
        }

        private void ReadText()
        {
            DateTime parsed;
            if (string.IsNullOrWhiteSpace(textBox.Text))
                SetCurrentValue(ValueProperty, null);
            else if (DateTime.TryParse(textBox.Text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
                SetCurrentValue(ValueProperty, parsed);
            ShowValue();
        }

        private void ShowValue()
        {
            if (textBox != null)
                textBox.Text = Value.HasValue ? Value.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateTimePicker)d).ShowValue();
        }

        private static ControlTemplate CreateTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Grid));
            var textColumn = new FrameworkElementFactory(typeof(ColumnDefinition));
            var buttonColumn = new FrameworkElementFactory(typeof(ColumnDefinition));
            buttonColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto);
            root.AppendChild(textColumn);
            root.AppendChild(buttonColumn);

            var text = new FrameworkElementFactory(typeof(TextBox), "PART_TextBox");
            text.SetValue(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
            root.AppendChild(text);

            var toggle = new FrameworkElementFactory(typeof(ToggleButton), "PART_Toggle");
            toggle.SetValue(Grid.ColumnProperty, 1);
            toggle.SetValue(ContentControl.ContentProperty, "\u25BC");
            toggle.SetValue(Control.FontSizeProperty, 8.0);
            toggle.SetValue(Control.PaddingProperty, new Thickness(4, 0, 4, 0));
            toggle.SetValue(UIElement.FocusableProperty, false);
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsOpen")
            {
                ElementName = "PART_Popup",
                Mode = BindingMode.TwoWay
            });
            root.AppendChild(toggle);

            var popup = new FrameworkElementFactory(typeof(Popup), "PART_Popup");
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            // The drop-down holds only a calendar, so the time of day can be changed only by
            // typing, whereas Xceed's DateTimePicker also offers a time picker in its drop-down.
            popup.AppendChild(new FrameworkElementFactory(typeof(Calendar), "PART_Calendar"));
            root.AppendChild(popup);

            var controlTemplate = new ControlTemplate(typeof(DateTimePicker)) { VisualTree = root };
            controlTemplate.Seal();
            return controlTemplate;
        }
    }
}
