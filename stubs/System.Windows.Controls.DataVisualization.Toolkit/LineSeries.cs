// Stand-in for the WPF Toolkit's LineSeries: its points are joined by a line across the chart.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LineSeries : Series
    {
    }
}
