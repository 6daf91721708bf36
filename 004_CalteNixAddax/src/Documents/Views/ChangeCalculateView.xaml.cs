/*
 * Turns keystrokes in the paid-amount box into the view model's PaidValue and shows the change
 * calculation for a total set through SetValueToPay. After each key is released, the handler
 * cleans the text, parses it, writes it back in two-decimal form and moves the caret to where
 * typing should continue. The decimals field carries the caret position across keystrokes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Controls;
using System.Globalization;
using System.Threading;

namespace CalteNix.Addax.Documents.Views
{
    /// <summary>
    /// Interaction logic for ChangeCalculateView.xaml
    /// </summary>
    public partial class ChangeCalculateView
    {

        /// <summary>
        /// Set once a comma, period or keypad decimal key is pressed, and cleared again only when
        /// the text has lost its decimal separator; while it is set, the caret goes after the
        /// separator instead of before it.
        /// </summary>
        private bool decimals = false;

        public ChangeCalculateView(ChangeCalculateViewModel viewModel)                        
        {
            InitializeComponent();
            DataContext = viewModel;
            ValuePaidBox.Focus();
            // The whole text is selected so that the first digit typed replaces the placeholder.
            ValuePaidBox.Text = "0,00";
            ValuePaidBox.SelectAll();
        }

        public void SetValueToPay(decimal value)
        {
            ((ChangeCalculateViewModel) this.DataContext).ValueToPay = value;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ValueToPayBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            //Dodawanie mozliwosci wpisania przecinka na normalnej klawiaturze
            string decSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // Assumes the culture's separator is a single character, otherwise ToChar throws.
            char decSepChar = System.Convert.ToChar(decSep);

            TextBox currentTextBox = sender as TextBox;
            if (currentTextBox.Text.IndexOf(decSepChar) == -1)
            {
                this.decimals = false;
                // If typing replaced the separator, it is put back at the caret. With a comma
                // separator, typing "5" over the selected text gives "5" and then "5,".
                currentTextBox.Text = currentTextBox.Text.Insert(currentTextBox.CaretIndex, decSep);
            }
            //Usuniecie bledow wpisania przecinka, np wprowadzenie w trakcie wcisniecia przycisku
            string Tekst = currentTextBox.Text;
            Tekst = Tekst.Replace("..", ".");
            Tekst = Tekst.Replace(",,", ",");
            // Minus signs are stripped, so a negative amount cannot be entered.
            Tekst = Tekst.Replace("-", "");
            decimal parsed;
            // When parsing fails, PaidValue keeps its previous value, and that value is what gets
            // written back below.
            if (decimal.TryParse(Tekst, out parsed))
            {
                ((ChangeCalculateViewModel)this.DataContext).PaidValue = parsed;
            }
            //Oryginalny MaskedTextBox formatuje tekst "w locie" podczas wpisywania wartosci
            currentTextBox.Text = ((ChangeCalculateViewModel)this.DataContext).PaidValue.ToString("N2", System.Threading.Thread.CurrentThread.CurrentCulture);
            // Used only to check whether the amount has a fractional part when placing the caret.
            decimal change = ((ChangeCalculateViewModel)this.DataContext).PaidValue;

            //Formatowanie tekstboxa - ustawienie kursora we wlasciwym miejscu
            if (e.Key == Key.OemComma || e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                this.decimals = true;
            if (currentTextBox.Text.IndexOf(decSepChar) >= 0)
            {
                currentTextBox.CaretIndex = currentTextBox.Text.IndexOf(decSepChar);
                if (this.decimals)
                {
                    currentTextBox.CaretIndex += 1;
                    // A nonzero fraction, or a zero key, moves the caret one more place into the
                    // decimals.
                    if (((change - decimal.Truncate(change)) > 0 ||
                    e.Key == Key.D0) || e.Key == Key.NumPad0)
                    { 
                        currentTextBox.CaretIndex += 1;
                    }
                }
            }

        }
    }
}
