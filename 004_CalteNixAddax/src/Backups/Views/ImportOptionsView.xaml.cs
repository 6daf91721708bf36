/*
 * Drives a backup import window in two background phases. On load it asks for a backup folder and
 * checks that it holds description.xml and data. It then builds a fresh view model on a worker
 * thread and lets it analyse the backup; on completion the view model becomes the DataContext and
 * the Perform button is enabled. Pressing Perform takes the view model out of DataContext and runs
 * the import on a second worker, and the window closes when that finishes. Progress from both
 * workers goes to the same progress bar and text.
 */
using System;
using System.IO;
using System.Windows;
using System.ComponentModel;
using System.Windows.Forms;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Controls;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Backups.Views.ViewModels;
using Path = System.IO.Path;
using Button = System.Windows.Controls.Button;
using GroupBox = System.Windows.Controls.GroupBox;
using ProgressBar = System.Windows.Controls.ProgressBar;
using TextBlock = System.Windows.Controls.TextBlock;
using CalteNix.Addax.Additional;

namespace CalteNix.Addax.Backups.Views
{
    public partial class ImportOptionsView : AdvancedWindow
    {
        /// <summary>
        /// Invoked once per load on the worker thread, so each analysis works on a new view model.
        /// </summary>
        private readonly Func<ImportOptionsViewModel> createViewModel;
        private ImportOptionsViewModel viewModel;
        /// <summary>
        /// Set on the UI thread before the preparing worker starts and read by BgPrepareImport.
        /// </summary>
        private string selectedFolder;

        public ImportOptionsView(Func<ImportOptionsViewModel> createViewModel)
        {
            this.createViewModel = createViewModel;
            this.InitializeComponent();
            // Stays disabled until the backup has been analysed successfully.
            this.PerformButton.IsEnabled = false;
            this.ProgressBar.Value = 0;
            this.Closed += this.ClosedAction;
        }

        private void ClosedAction(object sender, EventArgs e)
        {
            // DataContext is null before analysis completes and after PerformImport clears it; in
            // those cases no cleanup is called here.
            if (this.DataContext != null)
            {
                ((ImportOptionsViewModel)this.DataContext).DeleteTempFile();
            }
        }

        private void LoadedView(object sender, RoutedEventArgs e)
        {
            var dialog = new FolderBrowserDialog
                             {
                                 Description = "Wybierz folder z kopią zapasową.",
                                 SelectedPath = Constants.ApplicationPath
                             };

            // Cancelling the folder choice closes the window at once.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.Close();
            }
            else
            {
                this.selectedFolder = dialog.SelectedPath;

                // Both names must exist as files in the chosen folder, so "data" cannot be a
                // subfolder.
                if (!File.Exists(Path.Combine(this.selectedFolder, "description.xml")) ||
                    !File.Exists(Path.Combine(this.selectedFolder, "data")))
                {
                    InteractionHelper.ShowErrorMessage(
                        "Nie odnaleziono oczekiwanych plików. Import nie może zostać wykonany.");
                    this.Close();
                }
                else
                {
                    // WorkerReportsProgress must be true, or the ReportProgress calls in the view
                    // model throw InvalidOperationException.
                    var backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true };

                    backgroundWorker.DoWork += this.BgPrepareImport;
                    backgroundWorker.ProgressChanged += this.OnProgressChanged;
                    backgroundWorker.RunWorkerCompleted += this.BgWorkOnRunWorkerCompleted;
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }

        private void PerformImport(object sender, RoutedEventArgs e)
        {
            this.PerformButton.IsEnabled = false;
            // The view model is taken back from DataContext before it is cleared, so the import
            // worker still has it while the bindings are detached.
            this.viewModel = (ImportOptionsViewModel)this.DataContext;
            this.DataContext = null;

            var backgroundWorker = new BackgroundWorker { WorkerReportsProgress = true };

            backgroundWorker.DoWork += this.BgPerformImport;
            backgroundWorker.ProgressChanged += this.OnProgressChanged;
            backgroundWorker.RunWorkerCompleted += this.ImportCompleted;
            backgroundWorker.RunWorkerAsync();
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            this.ProgressBar.Value = progressChangedEventArgs.ProgressPercentage;
            // UserState carries the status text passed with each ReportProgress call.
            this.ProgressText.Text = (string)progressChangedEventArgs.UserState;
        }

        private void BgPrepareImport(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            // Runs on the worker thread, so the view model is created and filled off the UI
            // thread.
            this.viewModel = this.createViewModel.Invoke();
            this.viewModel.CloseAction = this.Close;
            // The bool from LoadBackup is passed on as the worker result and read in
            // BgWorkOnRunWorkerCompleted.
            doWorkEventArgs.Result = this.viewModel.LoadBackup(sender as BackgroundWorker, this.selectedFolder);
        }

        private void BgPerformImport(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            this.viewModel.PerformImport(sender as BackgroundWorker);
        }

        private void BgWorkOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            // The view model is set as DataContext even when loading failed, so ClosedAction can
            // still release its session factory.
            this.DataContext = this.viewModel;
            this.PerformButton.IsEnabled = true;

            // Result is the bool returned by LoadBackup. False means the upgrade step failed and
            // has already shown its message; an error from reading the backup is shown here.
            if (runWorkerCompletedEventArgs.Error != null)
                InteractionHelper.ShowErrorMessage("Nie udało się odczytać kopii zapasowej: " + runWorkerCompletedEventArgs.Error.Message);
            // Error is tested first because reading Result after an exception would throw; the
            // short circuit keeps Result from being read in that case.
            if (runWorkerCompletedEventArgs.Error != null || !(bool)runWorkerCompletedEventArgs.Result)
            {
                this.Close();
            }

        }

        private void ImportCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            // ImportFailed is set only in the view model's catch block; the early return when no
            // group is chosen leaves it false.
            if (!this.viewModel.ImportFailed)
            {
                InteractionHelper.ShowInformationMessage(
                    "Import wykonany poprawnie. Jeżeli importowano dokumenty może być konieczna korekta aktualizacji licznika dokumentów w konfiguracji programu. W celu pełnego wykorzystania zaimportowanych elementów należy ponownie uruchomić program.");
            }
            // The window closes whether or not the import succeeded.
            this.Close();
        }
    }
}
