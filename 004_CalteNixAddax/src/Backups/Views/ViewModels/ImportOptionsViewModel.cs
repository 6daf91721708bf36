/*
 * Analyses and imports a backup folder. LoadBackup decrypts description.xml to read the backup
 * date and decrypts data into a temporary database file, then runs an external upgrader on that
 * file and opens a session factory over it. The contractor, document, product and offer handlers,
 * and then each module handler, add entries to the shared SummaryItems and ItemsGroups collections
 * from that database. PerformImport, which needs LoadBackup to have run first, passes the one
 * checked group and the All/New/Modified flags to each handler in a different order.
 * DeleteTempFile releases the session factory.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Additional;
using log4net;
using NHibernate;

namespace CalteNix.Addax.Backups.Views.ViewModels
{
    public class ImportOptionsViewModel : NotifyObjectBase
    {
        /// <summary>
        /// Names passed to RaisePropertyChanged; ImportAllProperty also serves as the resource key
        /// for the "all" group's name.
        /// </summary>
        public const string BackupDateProperty = "BackupDate";
        public const string ImportAllProperty = "ImportAll";
        public const string ImportNewProperty = "ImportNew";
        public const string ImportModifiedProperty = "ImportModified";
        public const string ItemsGroupsProperty = "ItemsGroups";
        public const string SummaryItemsProperty = "SummaryItems";

        private static readonly ILog Log = LogManager.GetLogger(typeof(ImportOptionsViewModel));

        private readonly ImportProducts productImport;
        private readonly ImportOfferItems offerItemImport;
        private readonly ImportDocuments documentImport;
        private readonly ImportContractors contractorsImport;
        /// <summary>
        /// In both phases these run after the four built-in handlers, in enumeration order.
        /// </summary>
        private readonly IEnumerable<IModuleImportHandler> moduleImportHandlers;

        private IList<ImportGroup> itemsGroups;
        private ImportGroup selectedGroup;
        private bool importModified;
        private bool importNew;
        private bool importAll;
        private string backupDate;
        private string backupFolderPath;
        /// <summary>
        /// Opened over the decrypted temporary database only after the upgrader succeeds, so it
        /// stays null if loading stops earlier.
        /// </summary>
        private ISessionFactory importedDatabasSessionFactory;
        private XDocument description;
        /// <summary>
        /// Set by DecryptBackup and passed both to the upgrader and to the session factory.
        /// </summary>
        private string databaseTempPath;
        private IList<ImportSummary> summaryItems;

        public ImportOptionsViewModel(ImportProducts productImport, ImportOfferItems offerItemImport, ImportDocuments documentImport,
            ImportContractors contractorsImport, IEnumerable<IModuleImportHandler> moduleImportHandlers)
        {
            this.productImport = productImport;
            this.offerItemImport = offerItemImport;
            this.documentImport = documentImport;
            this.contractorsImport = contractorsImport;
            this.moduleImportHandlers = moduleImportHandlers;
            this.SummaryItems = new System.Collections.ObjectModel.ObservableCollection<ImportSummary>();
            // Defaults to importing everything unless the user picks new or modified items only.
            this.ImportAll = true;
            this.ItemsGroups = new System.Collections.ObjectModel.ObservableCollection<ImportGroup>();
        }

        /// <summary>
        /// Runs on the view's worker thread and reports progress from 5 to 100. It returns false
        /// only when the upgrade step fails, after that step has shown its own message. Exceptions
        /// from decryption or parsing are not caught here and reach the worker's Error.
        /// </summary>
        public bool LoadBackup(BackgroundWorker backgroundWorker, string folderPath)
        {
            backgroundWorker.ReportProgress(5, "Otwieranie pliku kopii zapasowej...");
            this.backupFolderPath = folderPath;

            // Must come first, because it sets databaseTempPath, which the upgrader and session
            // factory use.
            this.DecryptBackup();

            // The images folder is optional; product images get a path only when it is present in
            // the backup.
            if (Directory.Exists(Path.Combine(this.backupFolderPath, Constants.BackupImageFolderName)))
                this.productImport.ImagesPath = Path.Combine(this.backupFolderPath, Constants.BackupImageFolderName);

            if (!this.TryUpdateBackupFile())
            {
                return false;
            }

            this.importedDatabasSessionFactory = DatabaseFunc.CreateCustomSessionFactory(this.databaseTempPath);

            backgroundWorker.ReportProgress(10, "Analizowanie kontrahentów...");
            // Each handler appends to the same two collections, so their order here decides the
            // order of entries in the list.
            this.contractorsImport.AddSummaryItems(this.SummaryItems, this.ItemsGroups, this.importedDatabasSessionFactory);

            backgroundWorker.ReportProgress(20, "Analizowanie dokumentów...");
            this.documentImport.AddSummaryItems(this.SummaryItems, this.ItemsGroups, this.importedDatabasSessionFactory);

            backgroundWorker.ReportProgress(40, "Analizowanie produktów...");
            this.productImport.AddSummaryItems(this.SummaryItems, this.ItemsGroups, this.importedDatabasSessionFactory);

            backgroundWorker.ReportProgress(60, "Analizowanie oferty...");
            this.offerItemImport.AddSummaryItems(this.SummaryItems, this.ItemsGroups, this.importedDatabasSessionFactory);

            backgroundWorker.ReportProgress(80, "Analiza pozostałych elementów...");

            // Any groups added by the four handlers above come before these five built-in groups,
            // and groups added by module handlers come after them.
            this.InsertGroups();

            foreach (var moduleImportHandler in this.moduleImportHandlers)
            {
                moduleImportHandler.AddSummaryItems(this.SummaryItems, this.ItemsGroups, this.importedDatabasSessionFactory);
            }

            // The collection reference has not changed, so the setter would not notify; the event
            // is raised directly so bindings refresh.
            this.RaisePropertyChanged(SummaryItemsProperty);
            backgroundWorker.ReportProgress(100, "Analiza zakończona.");

            return true;
        }

        /// <summary>
        /// Runs CalteNix.Upgrader.exe from the application folder with a hidden window and the
        /// temporary database path as its -databasePath argument. It waits up to 60000 ms, i.e. 60
        /// s, and then reads the redirected output to its end. A negative exit code, or any
        /// exception such as the executable not being found, shows an error and returns false.
        /// </summary>
        private bool TryUpdateBackupFile()
        {
            try
            {
                using (var upgraderProcess = new Process
                                                 {
                                                     StartInfo =
                                                         {
                                                             FileName = Path.Combine(Constants.ApplicationPath, "CalteNix.Upgrader.exe"),
                                                             RedirectStandardOutput = true,
                                                             UseShellExecute = false,
                                                             WorkingDirectory = Constants.ApplicationPath,
                                                             WindowStyle = ProcessWindowStyle.Hidden,
                                                             CreateNoWindow = true,
                                                             Arguments = "-databasePath \"" + this.databaseTempPath + "\""
                                                         },
                                                     EnableRaisingEvents = true
                                                 })
                {
                    upgraderProcess.Start();
                    upgraderProcess.WaitForExit(60000);
                    ReadProcessOutput(upgraderProcess.StandardOutput);

                    // Only negative exit codes count as failure; zero and positive codes let the
                    // import continue.
                    if (upgraderProcess.ExitCode < 0)
                    {
                        InteractionHelper.ShowErrorMessage("Nie udało się aktualizowanie kopii zapasowej. Nie jest możliwe jej zaimportowanie. Skontaktuj się w celu uzyskania pomocy.");
                        return false;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Exceptions are logged and turned into false, so LoadBackup stops before it opens
                // the session factory.
                Log.Error("Temp database update fail",e);
                InteractionHelper.ShowErrorMessage("Proces aktualizacji kopii zapasowej się nie powiódł.");
                return false;
            }
        }

        private static string ReadProcessOutput(StreamReader standardOutput)
        {
            return standardOutput.ReadToEnd();
        }

        /// <summary>
        /// Adds five groups with names taken from BackupStrings for the current culture. Only the
        /// "all" group starts with Import set to true, so by default PerformImport's
        /// SingleOrDefault finds exactly that group.
        /// </summary>
        private void InsertGroups()
        {
            this.ItemsGroups.Add(new ImportGroup
             {
                 Enabled = true,
                 Import = true,
                 GroupName = BackupStrings.ResourceManager.GetString(ImportAllProperty, ApplicationContext.CurrentCulture),
                 GroupType = ImportGroup.ImportGroupType.All
             });
            this.ItemsGroups.Add(new ImportGroup
            {
                Enabled = true,
                Import = false,
                GroupName = BackupStrings.ResourceManager.GetString("Contractors", ApplicationContext.CurrentCulture),
                GroupType = ImportGroup.ImportGroupType.Contractors
            });
            this.ItemsGroups.Add(new ImportGroup
            {
                Enabled = true,
                Import = false,
                GroupName = BackupStrings.ResourceManager.GetString("Documents", ApplicationContext.CurrentCulture),
                GroupType = ImportGroup.ImportGroupType.Documents
            });
            this.ItemsGroups.Add(new ImportGroup
            {
                Enabled = true,
                Import = false,
                GroupName = BackupStrings.ResourceManager.GetString("Products", ApplicationContext.CurrentCulture),
                GroupType = ImportGroup.ImportGroupType.Products
            });
            this.ItemsGroups.Add(new ImportGroup
            {
                Enabled = true,
                Import = false,
                GroupName = BackupStrings.ResourceManager.GetString("OfferItems", ApplicationContext.CurrentCulture),
                GroupType = ImportGroup.ImportGroupType.OfferItems
            });
        }

        public virtual IList<ImportGroup> ItemsGroups
        {
            get { return this.itemsGroups; }
            set
            {
                // Reference equality is used because the list is replaced as a whole, not compared
                // item by item.
                if (ReferenceEquals(value, this.itemsGroups)) return;
                this.itemsGroups = value;
                this.RaisePropertyChanged(ItemsGroupsProperty);
            }
        }

        /// <summary>
        /// Both files are decrypted with FileStreamEncryption. The description is parsed as XML,
        /// and the text of its first CreationTime element becomes BackupDate; if no such element
        /// exists, First throws and the exception leaves LoadBackup. The data file is decrypted
        /// into a new file under TempFilesPath.
        /// </summary>
        private void DecryptBackup()
        {
            var fileEncryption = new FileStreamEncryption();

            using (Stream inputStream = File.OpenRead(Path.Combine(this.backupFolderPath, "description.xml")))
            {

                using (var outputStream = fileEncryption.DecryptFile(inputStream))
                {
                    this.description = XDocument.Parse(new StreamReader(outputStream).ReadToEnd());
                    this.BackupDate = this.description.Descendants(XName.Get("CreationTime")).First().Value;
                }
            }

            this.databaseTempPath = Path.Combine(Constants.TempFilesPath, "data");

            using (Stream inputStream = File.OpenRead(Path.Combine(this.backupFolderPath, "data")))
            {
                using (var outputStream = fileEncryption.DecryptFile(inputStream))
                {
                    // Appends "1" until the name is unused, e.g. data, then data1, then data11, so
                    // an existing temp file is never overwritten.
                    while (File.Exists(this.databaseTempPath))
                        this.databaseTempPath += "1";

                    // The path is known not to exist, so OpenWrite creates a new file and no old
                    // bytes remain past the copied data.
                    using (Stream tempStream = File.OpenWrite(this.databaseTempPath))
                    {
                        StreamHelper.CopyStream(outputStream, tempStream);
                    }
                }
            }
        }

        public virtual string BackupDate
        {
            get { return this.backupDate; }
            set
            {
                if (value == this.backupDate) return;
                this.backupDate = value;
                this.RaisePropertyChanged(BackupDateProperty);
            }
        }

        public virtual IList<ImportSummary> SummaryItems
        {
            get { return this.summaryItems; }
            set
            {
                if (ReferenceEquals(value, this.summaryItems)) return;
                this.summaryItems = value;
                this.RaisePropertyChanged(SummaryItemsProperty);
            }
        }

        /// <summary>
        /// Closes and disposes the session factory only when it exists and is still open, so
        /// calling this twice or before loading does nothing.
        /// </summary>
        public void DeleteTempFile()
        {
            if (this.importedDatabasSessionFactory != null && !this.importedDatabasSessionFactory.IsClosed)
            {
                this.importedDatabasSessionFactory.Close();
                this.importedDatabasSessionFactory.Dispose();
            }
        }

        public virtual bool ImportAll
        {
            get { return this.importAll; }
            set
            {
                if (value == this.importAll) return;
                this.importAll = value;
                this.RaisePropertyChanged(ImportAllProperty);
            }
        }

        public virtual bool ImportNew
        {
            get { return this.importNew; }
            set
            {
                if (value == this.importNew) return;
                this.importNew = value;
                this.RaisePropertyChanged(ImportNewProperty);
            }
        }

        public virtual bool ImportModified
        {
            get { return this.importModified; }
            set
            {
                if (value == this.importModified) return;
                this.importModified = value;
                this.RaisePropertyChanged(ImportModifiedProperty);
            }
        }

        /// <summary>
        /// Runs on the import worker thread. Contractors are imported first, then products, offers,
        /// documents and module handlers, each with the same group and flags. Any exception from a
        /// handler stops the run midway, so earlier handlers' work may already be applied.
        /// </summary>
        public void PerformImport(BackgroundWorker backgroundWorker)
        {
            try
            {
                // No checked group returns null and shows a warning; more than one checked group
                // makes SingleOrDefault throw, which the catch block treats as a failed import.
                this.selectedGroup = this.ItemsGroups.SingleOrDefault(im => im.Import);

                if (this.selectedGroup == null)
                {
                    InteractionHelper.ShowWarningMessage("Należy wybrać elementy do zaimportowania.");
                    return;
                }

                backgroundWorker.ReportProgress(2, "Przygotowanie kontrahentów...");
                this.contractorsImport.PerformImport(this.selectedGroup, this.ImportAll, this.ImportNew, this.ImportModified, backgroundWorker);
                backgroundWorker.ReportProgress(25, "Przygotowanie produktów...");
                this.productImport.PerformImport(this.selectedGroup, this.ImportAll, this.ImportNew, this.ImportModified, backgroundWorker);
                backgroundWorker.ReportProgress(39, "Przygotowanie ofert...");
                this.offerItemImport.PerformImport(this.selectedGroup, this.ImportAll, this.ImportNew, this.ImportModified, backgroundWorker);
                backgroundWorker.ReportProgress(49, "Przygotowanie dokumentów...");
                this.documentImport.PerformImport(this.selectedGroup, this.ImportAll, this.ImportNew, this.ImportModified, backgroundWorker);
                backgroundWorker.ReportProgress(79, "Przygotowanie pozostałych...");

                foreach (var moduleImportHandler in this.moduleImportHandlers)
                {
                    moduleImportHandler.PerformImport(this.selectedGroup, this.ImportAll, this.ImportNew, this.ImportModified, backgroundWorker);
                }

                // Checks are cleared only after every handler finishes; after a failure they stay
                // as the user left them.
                foreach (var importGroup in this.ItemsGroups)
                {
                    importGroup.Import = false;
                }
            }
            catch (Exception e)
            {
                // On failure the exception text is logged and sent through SendEmail with the
                // owner contractor data. The user is then told a restart may be needed, and
                // ImportFailed is set for the view.
                Log.Error("W trakcie importu się rypło:",e);

                string description = e.ToString();

                if (e.InnerException != null)
                    description += e.InnerException.ToString();

                SendEmail.SendErrorInfo("W trakcie importu:\n" + description + Environment.NewLine +
                                        PersonalData.OwnerContractor, "Import Error");

                InteractionHelper.ShowErrorMessage(
                    "Import się nie powiódł. Część elementów mogła jednak się zaimportować, dlatego prosimy uruchomić program ponownie aby w pełni wykorzysta" +
                    "ć zaimportowane elementy.");
                this.ImportFailed = true;
            }
        }

        /// <summary>
        /// Read by the view's ImportCompleted to decide whether to show the success message.
        /// </summary>
        public bool ImportFailed;

        /// <summary>
        /// Assigned by the view to its own Close method before the backup is loaded.
        /// </summary>
        public Action CloseAction { get; set; }
    }
}
