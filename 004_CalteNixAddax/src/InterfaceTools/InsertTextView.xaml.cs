/*
 * A text-entry dialog centred on screen with focus in InsertBox. After it closes, the caller reads
 * InsertedText: the typed text on confirm, or null on cancel or when the box is blank.
 */
using System.Windows;

namespace CalteNix.Addax.InterfaceTools
{
    /// <summary>
    /// Interaction logic for InsertTextView.xaml
    /// </summary>
    public partial class InsertTextView : Window
    {
        public string InsertedText;

        public InsertTextView()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.InsertBox.Focus();
        }

        private void ConfirmButtonClicked(object sender, RoutedEventArgs e)
        {
            // Whitespace-only input counts as no input, so callers need only a null check.
            // Non-blank text is kept exactly as typed, without trimming.
            if (string.IsNullOrWhiteSpace(this.InsertBox.Text))
                this.InsertedText = null;
            else
            {
                this.InsertedText = this.InsertBox.Text;
            }
            this.Close();
        }

        private void CancelButtonClicked(object sender, RoutedEventArgs e)
        {
            this.InsertedText = null;
            this.Close();
        }
    }
}
