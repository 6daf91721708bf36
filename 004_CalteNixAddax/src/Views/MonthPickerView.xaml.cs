/*
 * Code-behind for a dialog that picks a month and a year, or only a year. The constructor fills
 * the month list and preselects a default. The buttons record whether the user confirmed and then
 * close the window. The caller reads SelectionConfirmed, YearSelected and MonthSelected after it
 * closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalteNix.Addax.Views
{
    /// <summary>
    /// Logika interakcji dla klasy MonthPickerView.xaml
    /// </summary>
    public partial class MonthPickerView : Window
    {
        /// <summary>
        /// Twelve month names in calendar order; index 0 is January.
        /// </summary>
        public static string[] MonthNames = new string[] {
              "styczeń", "luty"
            , "marzec", "kwiecień"
            , "maj", "czerwiec"
            , "lipiec", "sierpień"
            , "wrzesień", "październik"
            , "listopad", "grudzień"
        };

        /// <summary>
        /// Read by the caller after the window closes; it is true only after the approve button was
        /// clicked.
        /// </summary>
        public bool SelectionConfirmed = false;

        public MonthPickerView()
        {
            InitializeComponent();

            YearPicker.Value = DateTime.Now.Year;

            MonthPicker.Items.Clear();

            TopLabel.Content = "Wybierz miesiąc:";
            // Each item pairs a name with its 1-based month number, e.g. i = 3 pairs the third
            // name with 3.
            for (int i = 1; i < 13; i++)
            {
                MonthPicker.Items.Add(
                    new Tuple<string, int>(MonthNames[i-1], i)
                    );
            }

            // Preselects the previous month, except in January, where January itself is chosen.
            // March (3) → index 1, the second month; January (1) → index 0. The year is left at
            // the current one.
            MonthPicker.SelectedIndex = (DateTime.Now.Month) > 1 ? (DateTime.Now.Month-2) : (DateTime.Now.Month-1);

        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            SelectionConfirmed = false;
            Close();
        }

        private void approveButon_Click(object sender, RoutedEventArgs e)
        {
            SelectionConfirmed = true;
            // An empty year box is filled with the current year, so YearSelected returns a real
            // year after confirmation.
            if (!YearPicker.Value.HasValue) YearPicker.Value = DateTime.Now.Year;
            Close();
        }

        /// <summary>
        /// Only true changes the dialog; false leaves it as the constructor built it.
        /// </summary>
        public void YearPickerOnly(bool yearOnly)
        {
            if (yearOnly)
            {
                this.Title = "Wybierz rok:";
                this.TopLabel.Content = "Wybierz rok dla którego wyświetlić dane:";
                this.MonthPicker.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public int YearSelected
        {
            // Returns 0 when the year box is empty.
            get { return YearPicker.Value.GetValueOrDefault(); }
        }

        public Tuple<string, int> MonthSelected
        {
            // Null when nothing is selected; otherwise one of the tuples added in the constructor.
            get { return (Tuple<string, int>)MonthPicker.SelectedValue; }
        }

    }
}
