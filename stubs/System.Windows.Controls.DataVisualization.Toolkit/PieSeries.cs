// Stand-in for the WPF Toolkit's PieSeries: each point is a slice sized by its share of the total.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class PieSeries : Series
    {
    }
}
