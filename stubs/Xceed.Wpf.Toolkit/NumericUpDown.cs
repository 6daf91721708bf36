// Stand-in for the Xceed Extended WPF Toolkit's numeric up-down editors: a text box with up and
// down buttons that edits a nullable Value kept within Minimum and Maximum. Typed text that parses
// (current culture) sets Value; an emptied box sets it to null; on leaving the box the text is
// rewritten from Value. The look is built in code, so no theme resources are needed.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Applies one shared template, built in code, as a local value in the constructor, so a Style
    /// or theme setter for Template is outranked and does nothing here, whereas Xceed's up-down
    /// controls take their look from their theme and can be restyled.
    /// </summary>
    public abstract class NumericUpDown<T> : Control where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(T?), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(T), typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(default(T), OnBoundsChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(T), typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(default(T), OnBoundsChanged));

        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(T), typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(default(T)));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(NumericUpDown<T>));

        private static readonly ControlTemplate template = CreateTemplate();

        private TextBox textBox;
        private bool syncing;

        static NumericUpDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(typeof(NumericUpDown<T>)));
            // Tabbing goes straight to the inner text box; Focus() on the control is passed on to it.
            IsTabStopProperty.OverrideMetadata(typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(false));
        }

        protected NumericUpDown()
        {
            Template = template;
        }

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T Minimum
        {
            get { return (T)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T Maximum
        {
            get { return (T)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        protected abstract T Add(T value, T increment);

        protected abstract T Subtract(T value, T increment);

        protected abstract bool TryParse(string text, out T value);

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (textBox != null)
                textBox.LostFocus -= TextBoxLostFocus;
            textBox = GetTemplateChild("PART_TextBox") as TextBox;
            if (textBox != null)
                textBox.LostFocus += TextBoxLostFocus;

            // Value steps only through these two buttons: the Up and Down arrow keys and the mouse
            // wheel do nothing in this control, whereas Xceed's up-down controls also spin the
            // value with them.
            var up = GetTemplateChild("PART_Up") as ButtonBase;
            if (up != null)
                up.Click += (s, e) => SetCurrentValue(ValueProperty, Add(Value.GetValueOrDefault(), Increment));
            var down = GetTemplateChild("PART_Down") as ButtonBase;
            if (down != null)
                down.Click += (s, e) => SetCurrentValue(ValueProperty, Subtract(Value.GetValueOrDefault(), Increment));
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e.OriginalSource == this && textBox != null)
                textBox.Focus();
        }

        private void TextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            SetTextFromValue();
        }

        private void SetTextFromValue()
        {
            syncing = true;
            SetCurrentValue(TextProperty, Value.HasValue ? string.Format(CultureInfo.CurrentCulture, "{0}", Value.Value) : string.Empty);
            syncing = false;
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var upDown = (NumericUpDown<T>)d;
            if (baseValue == null)
                return null;

            var value = (T)baseValue;
            if (value.CompareTo(upDown.Minimum) < 0)
                return upDown.Minimum;
            if (value.CompareTo(upDown.Maximum) > 0)
                return upDown.Maximum;
            return value;
        }

        private static void OnBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (NumericUpDown<T>)d;
            // While the user types, the text stays as typed; it is rewritten when the box is left.
            if (!upDown.syncing)
                upDown.SetTextFromValue();

            upDown.RaiseEvent(new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue, ValueChangedEvent));
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var upDown = (NumericUpDown<T>)d;
            if (upDown.syncing)
                return;

            var text = (string)e.NewValue;
            T parsed;
            upDown.syncing = true;
            if (string.IsNullOrWhiteSpace(text))
                upDown.SetCurrentValue(ValueProperty, null);
            else if (upDown.TryParse(text, out parsed))
                upDown.SetCurrentValue(ValueProperty, parsed);
            upDown.syncing = false;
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
            text.SetValue(Grid.ColumnProperty, 0);
            text.SetValue(TextBox.HorizontalContentAlignmentProperty, HorizontalAlignment.Right);
            text.SetValue(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
            text.SetBinding(TextBox.TextProperty, new Binding("Text")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            root.AppendChild(text);

            var buttons = new FrameworkElementFactory(typeof(UniformGrid));
            buttons.SetValue(Grid.ColumnProperty, 1);
            buttons.SetValue(UniformGrid.ColumnsProperty, 1);
            buttons.AppendChild(CreateButton("PART_Up", "\u25B2"));
            buttons.AppendChild(CreateButton("PART_Down", "\u25BC"));
            root.AppendChild(buttons);

            var controlTemplate = new ControlTemplate { VisualTree = root };
            controlTemplate.Seal();
            return controlTemplate;
        }

        private static FrameworkElementFactory CreateButton(string name, string glyph)
        {
            var button = new FrameworkElementFactory(typeof(RepeatButton), name);
            button.SetValue(ContentControl.ContentProperty, glyph);
            button.SetValue(Control.FontSizeProperty, 7.0);
            button.SetValue(Control.PaddingProperty, new Thickness(3, 0, 3, 0));
            button.SetValue(UIElement.FocusableProperty, false);
            return button;
        }
    }
}
