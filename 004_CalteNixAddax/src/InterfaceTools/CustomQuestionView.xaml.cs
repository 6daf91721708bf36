/*
 * A yes/no dialog. Each button sets the public Answer flag and closes the window, so the caller
 * reads Answer once the window has closed. Closing it any other way leaves Answer as it was, which
 * is false by default.
 */
using System.Windows;

namespace CalteNix.Addax.InterfaceTools
{
    /// <summary>
    /// Interaction logic for CustomQuestionView.xaml
    /// </summary>
    public partial class CustomQuestionView : Window
    {
        public bool Answer = false;

        public CustomQuestionView()
        {
            InitializeComponent();
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Answer = true;
            this.Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Answer = false;
            this.Close();
        }
    }
}
