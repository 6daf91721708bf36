/*
 * Static helpers that put up the application's dialogs: timed status windows, yes/no and
 * yes/no/cancel confirmations, warning, information and error boxes, a text-entry prompt and a
 * non-modal progress window. ConfirmationType picks a localized message from SharedStrings. For
 * any type a method does not map, the caller's own text is kept. The progress window lives in one
 * static field, so ShowProgressView and HideProgressView are meant to be called in pairs. The file
 * check reports the first bad path through the same warning box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;

namespace CalteNix.Addax.InterfaceTools
{
    public class InteractionHelper
    {
        #region Members

        /// <summary>
        /// The single shared progress window. ShowProgressView sets it, and HideProgressView closes
        /// and clears it, so only one window is tracked at a time.
        /// </summary>
        private static Window progressView;

        #endregion

        #region Public methods

        #region MessageBoxes viewer

        /// <summary>
        /// Selects preset text in the dialog methods. Status windows map Save, Cancel, Delete and
        /// Done. Confirmation methods map Save, Cancel, Delete and SaveAndPrint. Every other value
        /// leaves the caller's text unchanged.
        /// </summary>
        public enum ConfirmationType
        {
            Save,
            Cancel,
            Delete,
            Custom,
            SaveAndPrint,
            Done,
            // These keep the caller's own text, as Custom does.
            YesNo,
            YesNoCancel,
            Yes,
            DeleteRecord
        }

        /// <summary>
        /// Shows a one-second modal status window centred on parentWindow. parentWindow must not be
        /// null, because its position and size are read to place the window.
        /// </summary>
        public static void ShowStatusWindow(Window parentWindow, ConfirmationType type = ConfirmationType.Done, string customText = null)
        {
            string text = customText;
            // Custom skips the lookup entirely. Unmapped types such as SaveAndPrint or YesNo fall
            // through the switch and keep customText.
            if (type != ConfirmationType.Custom)
            {
                switch (type)
                {
                    case ConfirmationType.Save:
                        text = SharedStrings.ResourceManager.GetString("Saved", ApplicationContext.CurrentCulture);
                        break;

                    case ConfirmationType.Cancel:
                        text = SharedStrings.ResourceManager.GetString("Cancelled", ApplicationContext.CurrentCulture);
                        break;

                    case ConfirmationType.Delete:
                        text = SharedStrings.ResourceManager.GetString("Deleted", ApplicationContext.CurrentCulture);
                        break;

                    case ConfirmationType.Done:
                        text = SharedStrings.ResourceManager.GetString("Done", ApplicationContext.CurrentCulture);
                        break;
                }
            }

            // The point passed is the parent's centre. For example, Left 100 and ActualWidth 800
            // give x = 100 + 400 = 500, and y is worked out the same way from Top and
            // ActualHeight. ShowDialog then blocks until the window closes.
            StatusWindow window = new StatusWindow(text, 1, parentWindow.Left + (parentWindow.ActualWidth / 2),
                                                   parentWindow.Top + (parentWindow.ActualHeight / 2));
            window.ShowDialog();
        }

        public static void ShowProgressView()
        {
            // Show is non-modal, so the caller carries on while the window stays up until
            // HideProgressView closes it.
            progressView = new ProgressView();
            progressView.Show();
        }

        public static void HideProgressView()
        {
            // The null check lets Hide be called without a preceding Show. Clearing the field
            // makes a second call do nothing.
            if (progressView != null) progressView.Close();

            progressView = null;
        }

        public static void ShowStatusWindow(string text, Window parentWindow = null, int seconds = 1)
        {
            // Without a parent the window is placed at the fixed point 200, 200. With a parent it
            // is centred as in the other overload. seconds is passed straight through to
            // StatusWindow.
            StatusWindow window = parentWindow == null ? new StatusWindow(text, seconds, 200, 200) : new StatusWindow(text, seconds, parentWindow.Left + (parentWindow.ActualWidth / 2), parentWindow.Top + (parentWindow.ActualHeight / 2));
            window.ShowDialog();
        }

        /// <summary>
        /// Asks a Yes/No question, with No as the default button, and calls resultCallback
        /// synchronously with true only when the user picks Yes.
        /// </summary>
        public static void PerformActionAfterConfirmation(string confirmationQuestion, Action<bool> resultCallback, ConfirmationType type = ConfirmationType.Custom)
        {
            if (type != ConfirmationType.Custom)
            {
                switch (type)
                {
                    case ConfirmationType.Save:
                        confirmationQuestion = SharedStrings.SaveConfirmation;
                        break;

                    case ConfirmationType.Cancel:
                        confirmationQuestion = SharedStrings.CancelConfirmation;
                        break;

                    case ConfirmationType.Delete:
                        confirmationQuestion = SharedStrings.DeleteConfirmation;
                        break;

                    case ConfirmationType.SaveAndPrint:
                        confirmationQuestion = SharedStrings.SavePrintConfirmation;
                        break;
                }
            }

            MessageBoxResult result = MessageBox.Show(confirmationQuestion, SharedStrings.Confirmation, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

            resultCallback(result == MessageBoxResult.Yes);
        }

        /// <summary>
        /// Uses the same text mapping but offers Yes, No and Cancel. It returns the raw
        /// MessageBoxResult so callers can tell Cancel apart from No.
        /// </summary>
        public static MessageBoxResult ShowConfirmationDialog(string confirmationQuestion, ConfirmationType type = ConfirmationType.Custom)
        {
            if (type != ConfirmationType.Custom)
            {
                switch (type)
                {
                    case ConfirmationType.Save:
                        confirmationQuestion = SharedStrings.SaveConfirmation;
                        break;

                    case ConfirmationType.Cancel:
                        confirmationQuestion = SharedStrings.CancelConfirmation;
                        break;

                    case ConfirmationType.Delete:
                        confirmationQuestion = SharedStrings.DeleteConfirmation;
                        break;

                    case ConfirmationType.SaveAndPrint:
                        confirmationQuestion = SharedStrings.SavePrintConfirmation;
                        break;
                }
            }

            MessageBoxResult result = MessageBox.Show(confirmationQuestion, SharedStrings.Confirmation,
                                                              MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
            return result;
        }

        /// <summary>
        /// Blocking form of PerformActionAfterConfirmation. It returns true only for Yes; any other
        /// result gives false.
        /// </summary>
        public static bool ShowConfirmationQuestion(string confirmationQuestion, ConfirmationType type = ConfirmationType.Custom)
        {
            if (type != ConfirmationType.Custom)
            {
                switch (type)
                {
                    case ConfirmationType.Save:
                        confirmationQuestion = SharedStrings.SaveConfirmation;
                        break;

                    case ConfirmationType.Cancel:
                        confirmationQuestion = SharedStrings.CancelConfirmation;
                        break;

                    case ConfirmationType.Delete:
                        confirmationQuestion = SharedStrings.DeleteConfirmation;
                        break;

                    case ConfirmationType.SaveAndPrint:
                        confirmationQuestion = SharedStrings.SavePrintConfirmation;
                        break;
                }
            }

            MessageBoxResult result = MessageBox.Show(confirmationQuestion, SharedStrings.Confirmation,
                                                              MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            return result == MessageBoxResult.Yes;
        }

        public static void ShowWarningMessage(string warningText)
        {
            // Uses a fixed caption and an OK button only. The information and error boxes below
            // follow the same pattern.
            MessageBox.Show(warningText, "Ostrzeżenie", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.No);
        }

        public static bool ShowWarningQuestion(string text)
        {
            // Uses a custom view instead of MessageBox. Answer is read only after the modal dialog
            // closes, so whatever the view set before closing is returned.
            CustomQuestionView view = new CustomQuestionView();
            view.MainText.Text = text;
            view.ShowDialog();

            return view.Answer;
        }

        public static void ShowInformationMessage(string informationText)
        {
            MessageBox.Show(informationText, "Informacja", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.No);
        }

        public static void ShowErrorMessage(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Błąd", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.No);
        }

        public static string GetTextFromUser(string title, int stringLimit = 100)
        {
            InsertTextView window = new InsertTextView();
            window.TitleBlock.Text = title;
            // MaxLength caps typed input at stringLimit characters, 100 by default.
            window.InsertBox.MaxLength = stringLimit;

            window.ShowDialog();

            // Returns the text as the view left it after ShowDialog returns.
            return window.InsertedText;
        }

        #endregion

        #region Files security checker

        /// <summary>
        /// Returns true only if every path in exist is present and no path in doesntexist is
        /// present. A null or empty list is skipped, so a call with no arguments returns true.
        /// exist is checked first, and the method stops at the first failing path, showing one
        /// warning for it.
        /// </summary>
        public static bool CheckForFileCorrectness(System.Collections.Generic.IList<string> exist = null, System.Collections.Generic.IList<string> doesntexist = null)
        {
            if (exist != null)
            {
                foreach (string file in exist)
                {
                    if (!System.IO.File.Exists(file))
                    {
                        ShowWarningMessage(string.Format("Brak oczekiwanego pliku: {0}", file));
                        return false;
                    }
                }
            }

            if (doesntexist != null)
            {
                foreach (string file in doesntexist)
                {
                    if (System.IO.File.Exists(file))
                    {
                        ShowWarningMessage(string.Format("Plik {0} już istnieje. Nie będzie możliwe utworzenie pliku o takiej nazwie.", file));
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #endregion
    }
}
