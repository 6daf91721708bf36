/*
 * Prints, previews or saves as PDF the current document or a list of documents. The UI sets option
 * flags on UsedPrintGenerator. CreatePrintFile copies those flags onto a generator that the
 * factory picks for CurrentEntity, then produces a PDF file name. Printing sends that file to the
 * shell "print" verb on a background worker once per copy. Preview passes the same file to a new
 * preview window, and save copies it to a path the user picks. Preview and save load the first
 * queued document when CurrentEntity is null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using log4net;
using Microsoft.Expression.Interactivity.Core;

using CalteNix.Addax.Config;
using CalteNix.Addax.Config.Database;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Printing.Views.ViewModels
{
    public class PrintOptionsViewModel : EntityViewModel<Document>
    {
        // static fields

        private static readonly ILog Log = LogManager.GetLogger(typeof(PrintOptionsViewModel));

        // fields

        private readonly IBillService billService;
        /// <summary>
        /// Each call builds a new preview window. A throw from it is caught in
        /// PrintPreviewCommandAction and reported to the user.
        /// </summary>
        private readonly Func<PrintPreviewView> createPrintPreviewView;
        private readonly PrintGeneratorFactory printGeneratorFactory;

        // properties

        public const string DocumentsToPrintProperty = "DocumentsToPrint";
        /// <summary>
        /// When non-empty, PrintCommandAction prints every listed document instead of
        /// CurrentEntity. Preview and save use only the first one, and only when CurrentEntity is
        /// null.
        /// </summary>
        private IList<Document> documentsToPrint;
        public virtual IList<Document> DocumentsToPrint
        {
            get { return this.documentsToPrint; }
            set
            {
                if (value == this.documentsToPrint)
                    return;

                this.documentsToPrint = value;
                this.RaisePropertyChanged(DocumentsToPrintProperty);
            }
        }

        public const string NumberOfCopiesProperty = "NumberOfCopies";
        /// <summary>
        /// Copies per printed document, 2 after construction. PrintCurrentEntity counts it down
        /// while printing and then restores it.
        /// </summary>
        private int numberOfCopies;
        public virtual int NumberOfCopies
        {
            get { return this.numberOfCopies; }
            set
            {
                if (value == this.numberOfCopies)
                    return;

                this.numberOfCopies = value;
                this.RaisePropertyChanged(NumberOfCopiesProperty);
            }
        }

        /// <summary>
        /// For documents with type 3 and subtype 4, this switches on contractor remarks in the
        /// option generator. This method does not reset the flag for other documents.
        /// </summary>
        public override void AfterSetEntityAction()
        {
            if (this.CurrentEntity != null && (this.CurrentEntity.DocumentType == 3 && this.CurrentEntity.DocumentSubtype == 4))
            {
                this.UsedPrintGenerator.AddContractorRemarks = true;
            }
        }

        public const string PrintDuplicateProperty = "PrintDuplicate";
        private bool printDuplicate;
        public virtual bool PrintDuplicate
        {
            get { return this.printDuplicate; }
            set
            {
                if (value == this.printDuplicate)
                    return;

                this.printDuplicate = value;
                this.RaisePropertyChanged(PrintDuplicateProperty);
            }
        }

        public ICommand PrintPreviewCommand
        {
            // A new ActionCommand is built on every get.
            get { return new ActionCommand(this.PrintPreviewCommandAction); }
        }

        public ICommand SaveAsPdfCommand
        {
            get { return new ActionCommand(this.SaveAsPdfCommandAction); }
        }
       
        public const string UsedPrintGeneratorProperty = "UsedPrintGenerator";
        private IPrintGenerator usedPrintGenerator;
        /// <summary>
        /// Serves as the holder of the user's print options, which CreatePrintFile reads. Output is
        /// produced by the factory's generator, not by this one.
        /// </summary>
        public virtual IPrintGenerator UsedPrintGenerator
        {
            get { return this.usedPrintGenerator; }
            set
            {
                if(value == this.usedPrintGenerator)            
                    return;

                this.usedPrintGenerator = value;
                // Every new generator assigned here gets its size, container and code columns
                // reset to the configured defaults. The unboxing casts throw if a stored value is
                // not a bool.
                this.usedPrintGenerator.AddProductSize = (bool)Configuration.Root["DocumentsSettings"]["PrintSizeColumnByDefault"].GetValue();
                this.usedPrintGenerator.AddProductContainer = (bool)Configuration.Root["DocumentsSettings"]["PrintContainerColumnByDefault"].GetValue();
                this.usedPrintGenerator.AddProductCode = (bool)Configuration.Root["DocumentsSettings"]["PrintCodeColumnByDefault"].GetValue();

                this.RaisePropertyChanged(UsedPrintGeneratorProperty);
            }
        }
        
        // contructor

        public PrintOptionsViewModel(PrintGeneratorFactory printGeneratorFactory, Func<PrintPreviewView> createPrintPreviewView, IBillService billService, IPaymentService paymentService)
        {
            this.printGeneratorFactory = printGeneratorFactory;
            this.createPrintPreviewView = createPrintPreviewView;
            this.billService = billService;

            // Starts empty so the Count check and First() calls never see null. First() on an
            // empty list still throws InvalidOperationException.
            this.DocumentsToPrint = new List<Document>();
            this.NumberOfCopies = 2;
            // Assigned through the property so the configured column defaults are applied. The
            // euro rate is read from configuration afterwards.
            this.UsedPrintGenerator = new BillPrintGenerator(paymentService);
            this.UsedPrintGenerator.EuroExchangeRate = (double)Configuration.Root["DocumentsSettings"]["EuroExchangeRate"].GetValue();
        }

        // command actions

        public override bool PrintCommandAction()
        {
            // An empty list means only CurrentEntity is printed.
            if (this.DocumentsToPrint.Count > 0)
            {
                foreach(Document d in this.DocumentsToPrint)
                {
                    // Each document is reloaded by id and made current so CreatePrintFile works on
                    // it. A null id becomes 0. The loop stops at the first failure, leaving
                    // earlier documents printed and CurrentEntity on the failed one.
                    this.CurrentEntity = this.billService.GetById(d.Id.GetValueOrDefault());
                    if (!this.PrintCurrentEntity())
                        return false;
                }
            }
            else
            {
                return this.PrintCurrentEntity();
            }
            return true;
        }

        public void PrintPreviewCommandAction()
        {
            PrintPreviewView pv;
            try
            {
                // The window is created before any file is generated, so a failure here aborts
                // without producing a PDF.
                pv = this.createPrintPreviewView();
            }
            catch (Exception e)
            {
                InteractionHelper.ShowErrorMessage("Nie udało się stworzyć okna podglądu wydruku. Sprawdź czy jest zainstalowany program Acrobat Reader gdyż jest on konieczny do podglądu wydruku.");
                Log.Error("Nie udało się stworzyć podglądu wydruku.", e);
                return;
            }

            if (this.CurrentEntity == null) //only if no document currently active (for instance open from warehouse panel)
                this.CurrentEntity = this.billService.GetById(this.DocumentsToPrint.First().Id.GetValueOrDefault());
            
            // A null name means the generator produced nothing, and the window is then never
            // shown.
            var printFileName = this.CreatePrintFile();
            if (printFileName != null)
            {
                ((PrintPreviewViewModel)pv.DataContext).SetPdfToPrint(printFileName);
                pv.Show();
            }
        }

        public void SaveAsPdfCommandAction()
        {
            if (this.CurrentEntity == null) //only if no document currently active (for instance open from warehouse panel)
                this.CurrentEntity = this.billService.GetById(this.DocumentsToPrint.First().Id.GetValueOrDefault());
            var currentFileName = this.CreatePrintFile();
            if (currentFileName == null)
                return;
            // The default save name comes from the generated file. For example,
            // "dokumentFV-12.pdf" gives "dokumentFV-12", and "dokument" is used if that result is
            // null.
            var filename = Path.GetFileNameWithoutExtension(currentFileName) ?? "dokument";
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog()
            {
                FileName = filename,
                DefaultExt = ".pdf",
                Filter = "Pdf documents (.pdf)|*.pdf"
            };
            var result = saveFileDialog.ShowDialog();
            if (result == true)
            {
                string saveFileName = saveFileDialog.FileName;
                // File.Copy without overwrite throws when the target exists, so the file is
                // deleted first. Only an IOException from the delete is reported and aborts; other
                // exceptions propagate.
                if (File.Exists(saveFileName))
                {                    
                    try
                    {
                        File.Delete(saveFileName);
                    }
                    catch (IOException)
                    {
                        InteractionHelper.ShowErrorMessage("Nie można usunąć pliku. Sprawdź czy jest dostęp do pliku i czy nie jest on aktualnie używany.");
                        return;
                    }
                }
                File.Copy(currentFileName, saveFileName);
            }
        }

        // helper methods

        private string CreatePrintFile()
        {
            // Options are copied one by one from UsedPrintGenerator, so a new option flag must
            // also be copied here to take effect.
            var generator = this.printGeneratorFactory.GetPrintGenerator(this.CurrentEntity);
            generator.PrintDuplicate = this.PrintDuplicate;
            
            generator.AddContractorRemarks = this.UsedPrintGenerator.AddContractorRemarks;
            generator.AddContractorTelephone = this.UsedPrintGenerator.AddContractorTelephone;
            generator.AddProductCode = this.UsedPrintGenerator.AddProductCode;
            generator.AddProductContainer = this.UsedPrintGenerator.AddProductContainer;
            generator.AddProductPkwiu = this.UsedPrintGenerator.AddProductPkwiu;
            generator.AddProductSize = this.UsedPrintGenerator.AddProductSize;
            generator.AddSerialNumber = this.UsedPrintGenerator.AddSerialNumber;
            generator.PrintEuroValue = this.UsedPrintGenerator.PrintEuroValue;
            generator.AddQuantitySummary = this.UsedPrintGenerator.AddQuantitySummary;
            generator.EuroExchangeRate = this.UsedPrintGenerator.EuroExchangeRate;

            // The rate is written back to configuration on every file creation that prints euro
            // values.
            if (this.UsedPrintGenerator.PrintEuroValue)
            {
                SaveEuroExchangeRate();
            }

            // Slashes and backslashes in the document number become dashes, e.g. "FV/12" gives
            // "dokumentFV-12.pdf". A null DocumentNumber throws NullReferenceException.
            return generator.GeneratePrintDocument(this.CurrentEntity, "dokument" + this.CurrentEntity.DocumentNumber.Replace("/", "-").Replace("\\", "-") + ".pdf");
        }

        private void SaveEuroExchangeRate()
        {
            // Updates the in-memory config node first, then persists that same node through the
            // DAO.
            ConfigNodeDao config = new ConfigNodeDao();
            var configNode = Configuration.Root["DocumentsSettings"]["EuroExchangeRate"];
            configNode.SetValue(this.UsedPrintGenerator.EuroExchangeRate);
            config.SaveConfigNode(configNode);
        }

        private bool PrintCurrentEntity()
        {
            // One file is generated and then printed NumberOfCopies times.
            var printFileName = this.CreatePrintFile();
            if (printFileName == null) return false;
            // Saved so the count can be restored after the loop. Bound UI sees each decrement
            // through property change.
            var numberOfCopies = this.NumberOfCopies;
            try
            {
                // With 2 copies, PrintPdfFile runs twice while the count goes 2→1→0, then the
                // count is restored to 2. With zero or a negative count nothing prints and the
                // method returns true.
                while (this.NumberOfCopies > 0)
                {
                    this.PrintPdfFile(printFileName);
                    this.NumberOfCopies--;
                }
                this.NumberOfCopies = numberOfCopies;
            }
            catch (Exception e)
            {
                // Any exception from PrintPdfFile is logged and shown to the user, and the method
                // returns false.
                Log.Error("During adobe reader printing.", e);
                InteractionHelper.ShowErrorMessage("Wystąpił błąd w trakcie próby wydrukowania dokumentu narzędziem Adobe Reader. Dokument można wydrukować w podglądzie wydruku, lub spróbować ponownie.");
                return false;
            }
            return true;
        }

        public void PrintPdfFile(string printFileName)
        {
            // Printing runs on a worker thread. The calling thread blocks for a fixed time and
            // then rethrows any exception captured by then.
            var backgroundWorker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = false };
            Exception error = null;
            // The exception is stored in the captured variable instead of escaping the worker
            // thread, so the caller can rethrow it.
            backgroundWorker.DoWork += (s, e) =>
            {
                try
                {
                    this.BgPerformPrint(s, e);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            };
            backgroundWorker.RunWorkerAsync(printFileName);

            // This five-second wait happens per copy on the calling thread. Only errors raised
            // before it ends are rethrown.
            System.Threading.Thread.Sleep(5000);
            if (error != null)
                throw error;
        }

        /// <summary>
        /// Runs on the worker thread with the file name passed as the worker argument. It opens the
        /// file through the shell "print" verb, which hands it to whichever application is
        /// registered for PDFs.
        /// </summary>
        private void BgPerformPrint(object sender, System.ComponentModel.DoWorkEventArgs doWorkEventArgs)
        {
            var proc = new System.Diagnostics.Process();
            proc.StartInfo = new ProcessStartInfo
            {
                CreateNoWindow = true,
                Verb = "print",
                FileName = doWorkEventArgs.Argument as String
            };
            proc.Start();
            // After the process goes idle it gets 60 seconds to print. Then its main window is
            // asked to close, and the process is killed if that request cannot be sent.
            proc.WaitForInputIdle();
            System.Threading.Thread.Sleep(60000);
            if (false == proc.CloseMainWindow())
                proc.Kill();
        }
    }
}
