// Stand-in for the WPF Toolkit's AutoCompleteBox: a text box that, while text is typed, lists the
// items of ItemsSource matching it in a drop-down. Items match through ItemFilter when one is set,
// otherwise when their text starts with the typed text (case ignored). An item's text is read
// through ValueMemberPath (or is its ToString()). Choosing an item (click, or arrows and Enter)
// sets SelectedItem and puts the item's text in the box; setting SelectedItem does the same, and
// null empties the box. The template is built in code: a Grid holding the TextBox "Text" first
// and the drop-down after it.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace System.Windows.Controls
{
    /// <summary>
    /// Applies one template, built once in code and shared by every instance, as a local value set
    /// in the constructor. A Style or theme setter for Template is therefore outranked and has no
    /// effect, whereas the Toolkit's AutoCompleteBox takes its template from its theme style and
    /// can be restyled.
    /// </summary>
    public class AutoCompleteBox : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty ItemFilterProperty = DependencyProperty.Register(
            "ItemFilter", typeof(AutoCompleteFilterPredicate<object>), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ValueMemberPathProperty = DependencyProperty.Register(
            "ValueMemberPath", typeof(string), typeof(AutoCompleteBox), new FrameworkPropertyMetadata(null));

        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent(
            "TextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AutoCompleteBox));

        private static readonly ControlTemplate template = CreateTemplate();

        private TextBox textBox;
        private Popup popup;
        private ListBox selector;
        // Set while the box writes its own Text, so that no new search is started.
        private bool settingText;

        static AutoCompleteBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(typeof(AutoCompleteBox)));
            // Tabbing goes straight to the inner text box; Focus() on the control is passed on to it.
            IsTabStopProperty.OverrideMetadata(typeof(AutoCompleteBox), new FrameworkPropertyMetadata(false));
        }

        public AutoCompleteBox()
        {
            Template = template;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public AutoCompleteFilterPredicate<object> ItemFilter
        {
            get { return (AutoCompleteFilterPredicate<object>)GetValue(ItemFilterProperty); }
            set { SetValue(ItemFilterProperty, value); }
        }

        public string ValueMemberPath
        {
            get { return (string)GetValue(ValueMemberPathProperty); }
            set { SetValue(ValueMemberPathProperty, value); }
        }

        public event RoutedEventHandler TextChanged
        {
            add { AddHandler(TextChangedEvent, value); }
            remove { RemoveHandler(TextChangedEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            textBox = GetTemplateChild("Text") as TextBox;
            popup = GetTemplateChild("Popup") as Popup;
            selector = GetTemplateChild("Selector") as ListBox;

            if (textBox != null)
            {
                textBox.PreviewKeyDown += TextBoxPreviewKeyDown;
                textBox.LostKeyboardFocus += (s, e) =>
                {
                    var newFocus = e.NewFocus as DependencyObject;
                    if (newFocus == null || !selector.IsAncestorOf(newFocus))
                        popup.IsOpen = false;
                };
            }
            if (selector != null)
            {
                selector.DisplayMemberPath = ValueMemberPath;
                selector.PreviewMouseLeftButtonUp += (s, e) =>
                {
                    var item = ItemsControl.ContainerFromElement(selector, (DependencyObject)e.OriginalSource) as ListBoxItem;
                    if (item != null)
                        Choose(item.Content);
                };
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            if (e.OriginalSource == this && textBox != null)
                textBox.Focus();
        }

        private void TextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!popup.IsOpen)
                return;

            switch (e.Key)
            {
                case Key.Down:
                    selector.SelectedIndex = Math.Min(selector.SelectedIndex + 1, selector.Items.Count - 1);
                    selector.ScrollIntoView(selector.SelectedItem);
                    e.Handled = true;
                    break;
                case Key.Up:
                    selector.SelectedIndex = Math.Max(selector.SelectedIndex - 1, 0);
                    selector.ScrollIntoView(selector.SelectedItem);
                    e.Handled = true;
                    break;
                case Key.Enter:
                    if (selector.SelectedItem != null)
                        Choose(selector.SelectedItem);
                    popup.IsOpen = false;
                    break;
                case Key.Escape:
                    popup.IsOpen = false;
                    e.Handled = true;
                    break;
            }
        }

        private void Choose(object item)
        {
            popup.IsOpen = false;
            SetCurrentValue(SelectedItemProperty, item);
            SetTextQuietly(ItemText(item));
            if (textBox != null)
            {
                textBox.Focus();
                textBox.CaretIndex = textBox.Text.Length;
            }
        }

        /// <summary>
        /// Filters at once on every change of Text and raises no Populating or Populated event. The
        /// Toolkit's AutoCompleteBox raises Populating before it filters and Populated after, so a
        /// handler there can cancel the search or fill the list itself.
        /// </summary>
        private void Search(string text)
        {
            if (popup == null)
                return;

            var matches = new List<object>();
            if (!string.IsNullOrEmpty(text) && ItemsSource != null)
            {
                var filter = ItemFilter;
                foreach (var item in ItemsSource)
                {
                    if (filter != null ? filter(text, item) : ItemText(item).StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                        matches.Add(item);
                }
            }

            selector.DisplayMemberPath = ValueMemberPath;
            selector.ItemsSource = matches;
            selector.SelectedIndex = -1;
            popup.IsOpen = matches.Count > 0 && IsKeyboardFocusWithin;
        }

        private string ItemText(object item)
        {
            if (item == null)
                return string.Empty;
            if (string.IsNullOrEmpty(ValueMemberPath))
                return item.ToString();

            object value = item;
            foreach (var name in ValueMemberPath.Split('.'))
            {
                if (value == null)
                    break;
                var property = value.GetType().GetProperty(name);
                value = property != null ? property.GetValue(value, null) : null;
            }
            return Convert.ToString(value) ?? string.Empty;
        }

        private void SetTextQuietly(string text)
        {
            settingText = true;
            SetCurrentValue(TextProperty, text);
            settingText = false;
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            box.SetTextQuietly(box.ItemText(e.NewValue));
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            if (!box.settingText)
                box.Search((string)e.NewValue);

            box.RaiseEvent(new RoutedEventArgs(TextChangedEvent));
        }

        private static ControlTemplate CreateTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Grid));

            var text = new FrameworkElementFactory(typeof(TextBox), "Text");
            text.SetValue(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center);
            text.SetBinding(TextBox.TextProperty, new Binding("Text")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            root.AppendChild(text);

            var popup = new FrameworkElementFactory(typeof(Popup), "Popup");
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            var selector = new FrameworkElementFactory(typeof(ListBox), "Selector");
            selector.SetValue(FrameworkElement.MaxHeightProperty, 300.0);
            selector.SetBinding(FrameworkElement.MinWidthProperty, new Binding("ActualWidth") { RelativeSource = RelativeSource.TemplatedParent });
            popup.AppendChild(selector);
            root.AppendChild(popup);

            var controlTemplate = new ControlTemplate(typeof(AutoCompleteBox)) { VisualTree = root };
            controlTemplate.Seal();
            return controlTemplate;
        }
    }
}
