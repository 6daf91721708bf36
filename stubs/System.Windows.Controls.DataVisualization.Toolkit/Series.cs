// Stand-in for the WPF Toolkit's charting series: the data of one series of a Chart, read from
// ItemsSource with IndependentValuePath (the category, e.g. a year) and DependentValuePath (the
// number drawn).
using System.Collections;
using System.Collections.Generic;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class Series
    {
        public string Title { get; set; }

        public string IndependentValuePath { get; set; }

        public string DependentValuePath { get; set; }

        public IEnumerable ItemsSource { get; set; }

        internal IList<KeyValuePair<string, double>> GetPoints()
        {
            var points = new List<KeyValuePair<string, double>>();
            if (ItemsSource == null)
                return points;

            foreach (var item in ItemsSource)
            {
                points.Add(new KeyValuePair<string, double>(
                    Convert.ToString(Read(item, IndependentValuePath)),
                    Convert.ToDouble(Read(item, DependentValuePath))));
            }
            return points;
        }

        private static object Read(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
                return item;

            object value = item;
            foreach (var name in path.Split('.'))
            {
                if (value == null)
                    break;
                var property = value.GetType().GetProperty(name);
                value = property != null ? property.GetValue(value, null) : null;
            }
            return value;
        }
    }
}
