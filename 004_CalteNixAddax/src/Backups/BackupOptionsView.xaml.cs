/*
 * Collects a target folder and a pictures flag, then runs BackupCreator on a BackgroundWorker so
 * the window stays responsive while the backup is written. The worker's progress drives the
 * progress bar. When the work ends, the user sees either an error or the folder path, and the
 * window closes in both cases.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using CalteNix.Addax.Controls;
using CalteNix.Addax.InterfaceTools;

namespace CalteNix.Addax.Backups
{
    /// <summary>
    /// Asks where to put a backup and whether plant pictures go with it, then creates it with
    /// BackupCreator in a folder named after the backup prefix and the current time.
    /// </summary>
    public partial class BackupOptionsView : AdvancedWindow
    {
        public BackupOptionsView()
        {
            InitializeComponent();
            // The working folder defaults to the application's own folder until the user picks
            // another.
            FolderBox.Text = Constants.ApplicationPath;
        }

        private void ChooseFolder(object sender, RoutedEventArgs e)
        {
            // The dialog opens at the folder already in the box, so choosing again starts from the
            // last choice.
            var dialog = new FolderBrowserDialog { Description = "Wybierz folder na kopię zapasową.", SelectedPath = FolderBox.Text };
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                FolderBox.Text = dialog.SelectedPath;
        }

        private void PerformBackup(object sender, RoutedEventArgs e)
        {
            // The button stays disabled for the rest of the window's life, which ends when the
            // worker completes, so only one backup runs per window.
            PerformButton.IsEnabled = false;
            // The timestamp goes down to seconds, so each run started in a different second gets
            // its own folder under the chosen one.
            var folder = Path.Combine(FolderBox.Text, Constants.BackupPrefix + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
            // IsChecked is a nullable bool, so comparing with true turns the undetermined state
            // into false.
            var includePictures = IncludePicturesBox.IsChecked == true;
            var backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true };
            // Values read from controls are captured before the worker starts because the DoWork
            // handler runs off the UI thread and may not touch them.
            backgroundWorker.DoWork += (s, args) => new BackupCreator().CreateBackup("tempBackup", folder, (BackgroundWorker)s, includePictures);
            backgroundWorker.ProgressChanged += (s, args) => ProgressBar.Value = args.ProgressPercentage;
            backgroundWorker.RunWorkerCompleted += (s, args) =>
                {
                    // An exception thrown inside BackupCreator does not propagate; it arrives here
                    // in args.Error.
                    if (args.Error != null)
                        InteractionHelper.ShowErrorMessage("Nie udało się utworzyć kopii zapasowej: " + args.Error.Message);
                    else
                        InteractionHelper.ShowInformationMessage("Kopia zapasowa została utworzona w folderze " + folder + ".");
                    Close();
                };
            backgroundWorker.RunWorkerAsync();
        }
    }
}
