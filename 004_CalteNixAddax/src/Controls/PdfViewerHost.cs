using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;

namespace CalteNix.Addax.Controls
{
    /// <summary>
    /// Shows the generated PDF of the print preview. The frame navigates to the file named by the
    /// CurrentPdf path of its data context, and the system's PDF reader plug-in renders it.
    /// </summary>
    public class PdfViewerHost : Frame
    {
        public PdfViewerHost()
        {
            NavigationUIVisibility = NavigationUIVisibility.Hidden;
            SetBinding(SourceProperty, new Binding("CurrentPdf") { Mode = BindingMode.OneWay });

            // Without a reader the file cannot be shown, so the frame shows why instead.
            NavigationFailed += (sender, args) =>
            {
                args.Handled = true;
                Content = new TextBlock
                {
                    Text = "Nie udało się stworzyć okna podglądu wydruku. Sprawdź czy jest zainstalowany program Acrobat Reader gdyż jest on konieczny do podglądu wydruku.",
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(10)
                };
            };
        }
    }
}
