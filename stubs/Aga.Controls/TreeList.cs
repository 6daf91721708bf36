// Stand-in for Aga.Controls' TreeList: a ListView that shows the hierarchy of its Model as rows,
// each row (a TreeNode) indented by its depth with a button that expands or collapses it. Without
// an ItemTemplate or View of its own, a row shows its model object (Tag) beside that button.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Aga.Controls.Tree
{
    public class TreeList : ListView
    {
        private const double IndentPerLevel = 16;

        private readonly ObservableCollection<TreeNode> rows = new ObservableCollection<TreeNode>();
        private ITreeModel model;
        private TreeNode root;

        public TreeList()
        {
            ItemsSource = rows;
            // The real TreeList sets no ItemTemplate: its rows are TreeListItem containers, and
            // the expander comes from a RowExpander placed in a column's cell template, whereas
            // this stub draws its own expander row.
            ItemTemplate = CreateRowTemplate();
        }

        public ITreeModel Model
        {
            get { return model; }
            set
            {
                model = value;
                rows.Clear();
                root = null;
                if (model == null)
                    return;

                root = new TreeNode(this, null, null);
                foreach (var node in root.Nodes)
                    rows.Add(node);
            }
        }

        public IEnumerable<TreeNode> Nodes
        {
            get { return root != null ? root.Nodes : (IEnumerable<TreeNode>)new TreeNode[0]; }
        }

        internal void ShowChildren(TreeNode node)
        {
            var shown = new List<TreeNode>();
            node.AddShownDescendants(shown);
            int index = rows.IndexOf(node) + 1;
            foreach (var row in shown)
                rows.Insert(index++, row);
        }

        internal void HideChildren(TreeNode node)
        {
            int index = rows.IndexOf(node) + 1;
            while (index < rows.Count && rows[index].Level > node.Level)
                rows.RemoveAt(index);
        }

        private static DataTemplate CreateRowTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);

            var expander = new FrameworkElementFactory(typeof(ToggleButton));
            expander.SetValue(FrameworkElement.WidthProperty, 16.0);
            expander.SetValue(FrameworkElement.HeightProperty, 16.0);
            expander.SetValue(Control.PaddingProperty, new Thickness(0));
            expander.SetValue(UIElement.FocusableProperty, false);
            expander.SetBinding(FrameworkElement.MarginProperty, new Binding("Level") { Converter = new IndentConverter() });
            expander.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay });
            expander.SetBinding(ContentControl.ContentProperty, new Binding("IsExpanded") { Converter = new GlyphConverter() });
            expander.SetBinding(UIElement.VisibilityProperty, new Binding("IsExpandable") { Converter = new HiddenConverter() });
            panel.AppendChild(expander);

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetValue(FrameworkElement.MarginProperty, new Thickness(4, 0, 0, 0));
            content.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("Tag"));
            panel.AppendChild(content);

            return new DataTemplate(typeof(TreeNode)) { VisualTree = panel };
        }

        private sealed class IndentConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return new Thickness((int)value * IndentPerLevel, 0, 0, 0);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private sealed class GlyphConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return (bool)value ? "\u2212" : "+";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        // Leaves keep the button's room, so that rows of one depth line up.
        private sealed class HiddenConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return (bool)value ? Visibility.Visible : Visibility.Hidden;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
