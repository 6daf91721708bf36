// Stand-in for the WPF Toolkit's Chart: draws its Series itself, a line series as a line over
// labelled categories with the value range on its axis, a pie series as slices with a legend. It is
// redrawn whenever Series changes or the chart is resized.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class Chart : Control
    {
        private static readonly Brush[] Palette =
        {
            Brushes.SteelBlue, Brushes.IndianRed, Brushes.SeaGreen, Brushes.Goldenrod, Brushes.MediumPurple,
            Brushes.Chocolate, Brushes.CadetBlue, Brushes.OliveDrab, Brushes.Orchid, Brushes.SlateGray,
            Brushes.Teal, Brushes.Tomato, Brushes.DarkKhaki, Brushes.RosyBrown, Brushes.LightSkyBlue
        };

        private const double Padding = 10;

        public Chart()
        {
            Series = new ObservableCollection<Series>();
            Series.CollectionChanged += (s, e) => InvalidateVisual();
        }

        public ObservableCollection<Series> Series { get; private set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var area = new Rect(0, 0, ActualWidth, ActualHeight);
            drawingContext.DrawRectangle(Background ?? Brushes.White, null, area);

            foreach (var series in Series)
            {
                // Any series other than a PieSeries is drawn as a line in this stub, while the
                // toolkit's Chart draws each series type its own way, such as columns for a
                // ColumnSeries.
                if (series is PieSeries)
                    DrawPie(drawingContext, series, area);
                else
                    DrawLine(drawingContext, series, area);
            }
        }

        private void DrawLine(DrawingContext dc, Series series, Rect area)
        {
            var points = series.GetPoints();
            var title = Text(series.Title, 14);
            dc.DrawText(title, new Point(Padding, Padding));
            if (points.Count == 0)
                return;

            double max = Math.Max(points.Max(p => p.Value), 0);
            double min = Math.Min(points.Min(p => p.Value), 0);
            double range = max - min == 0 ? 1 : max - min;

            var labelHeight = Text("0", 11).Height;
            var valueWidth = Math.Max(Text(Number(max), 11).Width, Text(Number(min), 11).Width);
            var plot = new Rect(
                Padding * 2 + valueWidth,
                Padding * 2 + title.Height,
                Math.Max(area.Width - Padding * 3 - valueWidth, 1),
                Math.Max(area.Height - Padding * 4 - title.Height - labelHeight, 1));

            var axisPen = new Pen(Brushes.Gray, 1);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.BottomRight);
            dc.DrawLine(axisPen, plot.BottomLeft, plot.TopLeft);
            dc.DrawText(Text(Number(max), 11), new Point(Padding, plot.Top - labelHeight / 2));
            dc.DrawText(Text(Number(min), 11), new Point(Padding, plot.Bottom - labelHeight / 2));

            double step = points.Count > 1 ? plot.Width / (points.Count - 1) : 0;
            // Every line series takes the first palette colour in this stub; the toolkit's Chart
            // gives each series its own colour from its palette.
            var linePen = new Pen(Palette[0], 2);
            Point? previous = null;
            // Labels are thinned out so that they do not overlap.
            int labelEvery = Math.Max(1, (int)Math.Ceiling(points.Count * 60 / plot.Width));
            for (int i = 0; i < points.Count; i++)
            {
                var point = new Point(
                    plot.Left + (points.Count > 1 ? step * i : plot.Width / 2),
                    plot.Bottom - (points[i].Value - min) / range * plot.Height);
                if (previous.HasValue)
                    dc.DrawLine(linePen, previous.Value, point);
                dc.DrawEllipse(Palette[0], null, point, 3, 3);
                previous = point;

                if (i % labelEvery == 0)
                {
                    var label = Text(points[i].Key, 11);
                    dc.DrawText(label, new Point(point.X - label.Width / 2, plot.Bottom + Padding / 2));
                }
            }
        }

        private void DrawPie(DrawingContext dc, Series series, Rect area)
        {
            var points = series.GetPoints();
            var title = Text(series.Title, 14);
            dc.DrawText(title, new Point(Padding, Padding));

            double total = points.Where(p => p.Value > 0).Sum(p => p.Value);
            double top = Padding * 2 + title.Height;
            double legendWidth = points.Count == 0 ? 0 : points.Max(p => Text(Legend(p, total), 11).Width) + 20;
            double diameter = Math.Max(Math.Min(area.Width - legendWidth - Padding * 3, area.Height - top - Padding), 1);
            var center = new Point(Padding + diameter / 2, top + diameter / 2);
            double radius = diameter / 2;

            double angle = -90;
            for (int i = 0; i < points.Count; i++)
            {
                var brush = Palette[i % Palette.Length];
                double sweep = total > 0 && points[i].Value > 0 ? points[i].Value / total * 360 : 0;
                if (sweep >= 360)
                    dc.DrawEllipse(brush, new Pen(Brushes.White, 1), center, radius, radius);
                else if (sweep > 0)
                    dc.DrawGeometry(brush, new Pen(Brushes.White, 1), Slice(center, radius, angle, sweep));
                angle += sweep;

                var legendTop = top + i * 16;
                dc.DrawRectangle(brush, null, new Rect(Padding * 2 + diameter, legendTop + 2, 10, 10));
                dc.DrawText(Text(Legend(points[i], total), 11), new Point(Padding * 2 + diameter + 14, legendTop));
            }
        }

        private static Geometry Slice(Point center, double radius, double startAngle, double sweep)
        {
            var start = OnCircle(center, radius, startAngle);
            var end = OnCircle(center, radius, startAngle + sweep);
            var figure = new PathFigure { StartPoint = center, IsClosed = true };
            figure.Segments.Add(new LineSegment(start, true));
            figure.Segments.Add(new ArcSegment(end, new Size(radius, radius), 0, sweep > 180, SweepDirection.Clockwise, true));
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            return geometry;
        }

        private static Point OnCircle(Point center, double radius, double angle)
        {
            double radians = angle * Math.PI / 180;
            return new Point(center.X + radius * Math.Cos(radians), center.Y + radius * Math.Sin(radians));
        }

        private static string Legend(KeyValuePair<string, double> point, double total)
        {
            var share = total > 0 ? point.Value / total : 0;
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1} ({2:P1})", point.Key, Number(point.Value), share);
        }

        private static string Number(double value)
        {
            return value.ToString("N2", CultureInfo.CurrentCulture);
        }

        private FormattedText Text(string text, double size)
        {
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), size, Foreground ?? Brushes.Black,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }
}
