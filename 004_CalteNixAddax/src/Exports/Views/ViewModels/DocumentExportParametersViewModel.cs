/*
 * Lets the user choose which parts of a bill-type document go into an Excel export, then writes
 * the file and optionally stores those choices. The constructor loads the general "ExportToExcel"
 * settings, and assigning DocumentToExport reloads the document and, for purchase documents,
 * replaces them with the "PurchaseExportToExcel" settings. Settings are kept as 15
 * semicolon-separated values whose order is shared by TryLoadParameters and SaveConfiguration.
 * DocumentToExport must be set before either command runs, since both read its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Windows.Input;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Controls;
using Microsoft.Expression.Interactivity.Core;
using System.Windows;
using log4net;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Service;
using System.IO;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.Exports.Excel;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Config.Database;
using CalteNix.Addax.Config;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Exports.Views.ViewModels
{
    public class DocumentExportParametersViewModel : EntityViewModel<DocumentExportParameters>
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Printing.Views.ViewModels.PrintOptionsViewModel));

        private ExcelDocumentBuilder excelDocumentBuilder;
        private IBillService billService;

        /// <summary>
        /// When not null, ExportDocument skips the save dialog and writes straight to this path.
        /// </summary>
        public string DefaultPath = null;

        public DocumentExportParametersViewModel(ExcelDocumentBuilder excelDocumentBuilder, IBillService billService)
        {
            this.excelDocumentBuilder = excelDocumentBuilder;
            this.billService = billService;
            CurrentEntity = new DocumentExportParameters();
            // Settings are kept as one semicolon-separated string, for example
            // "14;False;False;True;…", with one value per export option.
            var parameters = Config.Configuration.Root["DocumentsSettings"]["ExportToExcel"].SimpleValue;
            string[] listOfParameters = parameters.Split(';');
            CurrentEntity.UserName = ApplicationContext.CurrentUser.UserName + " " + ApplicationContext.CurrentUser.UserSurname;
            // Fewer than 15 entries cannot fill every option, so the defaults are used; entries
            // beyond the fifteenth are ignored.
            if (listOfParameters.Length < 15)
            {
                SetDefaultParameters(); 
            }
            else
            {
                TryLoadParameters(listOfParameters);
            }
            // Loaded after the options so that neither defaults nor parsed values touch the rate.
            CurrentEntity.EuroExchangeRate = (double)Config.Configuration.Root["DocumentsSettings"]["EuroExchangeRate"].GetValue();
        }

        /// <summary>
        /// Parses the values by position, in exactly the order SaveConfiguration writes them, so
        /// reordering one side without the other shifts every option.
        /// </summary>
        private void TryLoadParameters(string[] listOfParameters)
        {
            try
            {
                int i = 0;
                CurrentEntity.FontSize = int.Parse(listOfParameters[i]);
                i++;
                // bool.Parse accepts "True"/"False" in any case, which matches what bool.ToString
                // produced when the settings were saved.
                CurrentEntity.AddCodeColumn = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddContainerColumn = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddDiscountColumn = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddDocumentCreator = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddDocumentReceiver = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddEuroValues = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddHeader = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddPayments = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddPkwiuColumn = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddPricesColumns = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddPurchasePriceColumns = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddRemarks = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddSizeColumn = bool.Parse(listOfParameters[i]);
                i++;
                CurrentEntity.AddSummary = bool.Parse(listOfParameters[i]);

            }
            catch(Exception ex)
            {
                Log.Error("Przy próbie wczytania parametrów.", ex);
                // A single bad value resets every option, including those already parsed
                // successfully, so the entity never holds a mix of stored and default values.
                SetDefaultParameters();
            }
        }

        public const string DocumentToExportProperty = "DocumentToExport";
        private Entities.Document documentToExport;
        public virtual Entities.Document DocumentToExport
        {
            get
            {
                return documentToExport;
            }
            set
            {
                if (value == documentToExport) return;
                // Replaces the passed object with a fresh copy fetched by Id; a null Id becomes 0
                // through GetValueOrDefault.
                documentToExport = billService.GetById(value.Id.GetValueOrDefault());
                // Purchase documents have their own stored options, which override those loaded in
                // the constructor; other types keep the general settings.
                if (documentToExport.DocumentType == (int)DocumentTypes.Purchase)
                {
                    var parameters = Config.Configuration.Root["DocumentsSettings"]["PurchaseExportToExcel"].SimpleValue;
                    string[] listOfParameters = parameters.Split(';');
                    if (listOfParameters.Length < 15)
                    {
                        SetDefaultParameters();
                    }
                    else
                    {
                        TryLoadParameters(listOfParameters);
                    }
                }
                RaisePropertyChanged(DocumentToExportProperty);
            }
        }

        /// <summary>
        /// Writes the current exchange rate back into the configuration tree and persists that
        /// node.
        /// </summary>
        private void SaveEuroExchangeRate()
        {
            ConfigNodeDao cnd = new ConfigNodeDao();
            ConfigNode node = Config.Configuration.Root["DocumentsSettings"]["EuroExchangeRate"];
            node.SetValue(CurrentEntity.EuroExchangeRate);
            cnd.SaveConfigNode(node);
        }

        /// <summary>
        /// Fallback option set used when stored settings are missing, too short or unparsable;
        /// saved as a string it reads
        /// "14;False;False;True;True;True;False;True;True;False;True;False;True;False;True".
        /// </summary>
        private void SetDefaultParameters()
        {
            CurrentEntity.FontSize = 14;
            CurrentEntity.AddCodeColumn = false;
            CurrentEntity.AddContainerColumn = false;
            CurrentEntity.AddDiscountColumn = true;
            CurrentEntity.AddDocumentCreator = true;
            CurrentEntity.AddDocumentReceiver = true;
            CurrentEntity.AddEuroValues = false;
            CurrentEntity.AddHeader = true;
            CurrentEntity.AddPayments = true;
            CurrentEntity.AddPkwiuColumn = false;
            CurrentEntity.AddPricesColumns = true;
            CurrentEntity.AddPurchasePriceColumns = false;
            CurrentEntity.AddRemarks = true;
            CurrentEntity.AddSizeColumn = false;
            CurrentEntity.AddSummary = true;
        }


        public ICommand ExportCommand
        {
            get
            {
                // A new command instance is built on every read of the property.
                return new ActionCommand(() => ExportDocument());
            }
        }

        private void ExportDocument()
        {
            var saveFileDialogWindow = new Microsoft.Win32.SaveFileDialog()
            {
                FileName = DocumentHelpers.GetDocumentName(DocumentToExport.DocumentType, DocumentToExport.DocumentSubtype),// Default file name
                DefaultExt = ".xlsx", // Default file extension
                Filter = "Excel documents (.xlsx)|*.xlsx" // Filter files by extension
            };

            bool? dialogResult;
            // With DefaultPath set the dialog is never shown, and the result is forced to true so
            // the export proceeds to that path.
            if (DefaultPath == null)
            {
                dialogResult = saveFileDialogWindow.ShowDialog();
            }
            else
            {
                dialogResult = true;
                saveFileDialogWindow.FileName = DefaultPath;
            }

            if (dialogResult == true)
            {
                var filePath = saveFileDialogWindow.FileName;

                // File.OpenWrite does not truncate an existing file, so a longer old file would
                // keep trailing bytes after the copy; deleting it first ensures only the new
                // workbook remains.
                if (File.Exists(filePath))
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (IOException)
                    {
                        InteractionHelper.ShowErrorMessage("Nie można usunąć pliku. Sprawdź czy jest dostęp do pliku i czy nie jest on aktualnie używany.");
                        // Aborts the export and leaves the window open when the old file is locked
                        // or inaccessible.
                        return;
                    }
                }

                // Save document
                using (Stream excelDocumentStream = excelDocumentBuilder.GetExcelDocumentStream(DocumentToExport, CurrentEntity))
                {
                    using (Stream fileStream = File.OpenWrite(filePath))
                    {
                        excelDocumentStream.CopyTo(fileStream);
                    }
                }

                // Pokaż komunikat
                InteractionHelper.ShowStatusWindow(DisplayingWindow, InteractionHelper.ConfirmationType.Custom, "Eksport zakończony");
                // The window closes only after a successful write; cancelling the dialog leaves it
                // open.
                CloseAction();
            }
        }


        public ICommand SaveConfigurationCommand
        {
            get
            {
                return new ActionCommand(() => SaveConfiguration());
            }
        }

        /// <summary>
        /// Serializes the options into the node matching the document type, so purchase and other
        /// documents keep separate settings.
        /// </summary>
        private void SaveConfiguration()
        {
            ConfigNode cn = Config.Configuration.Root["DocumentsSettings"]["ExportToExcel"];
            if (DocumentToExport.DocumentType == (int)DocumentTypes.Purchase)
                cn = Config.Configuration.Root["DocumentsSettings"]["PurchaseExportToExcel"];
            StringBuilder str = new StringBuilder();
            str.Append(CurrentEntity.FontSize + ";");
            str.Append(CurrentEntity.AddCodeColumn.ToString() + ";");
            str.Append(CurrentEntity.AddContainerColumn.ToString() + ";");
            str.Append(CurrentEntity.AddDiscountColumn.ToString() + ";");
            str.Append(CurrentEntity.AddDocumentCreator.ToString() + ";");
            str.Append(CurrentEntity.AddDocumentReceiver.ToString() + ";");
            str.Append(CurrentEntity.AddEuroValues.ToString() + ";");
            str.Append(CurrentEntity.AddHeader.ToString() + ";");
            str.Append(CurrentEntity.AddPayments.ToString() + ";");
            str.Append(CurrentEntity.AddPkwiuColumn.ToString() + ";");
            str.Append(CurrentEntity.AddPricesColumns.ToString() + ";");
            str.Append(CurrentEntity.AddPurchasePriceColumns.ToString() + ";");
            str.Append(CurrentEntity.AddRemarks.ToString() + ";");
            str.Append(CurrentEntity.AddSizeColumn.ToString() + ";");
            // The last value gets no trailing separator, so Split on load yields exactly 15
            // entries.
            str.Append(CurrentEntity.AddSummary);
            cn.SimpleValue = str.ToString();
            ConfigNodeDao cnd = new ConfigNodeDao();
            cnd.SaveConfigNode(cn);
            // Only the options are persisted here; the exchange rate is not written by this
            // method.
            InteractionHelper.ShowStatusWindow(DisplayingWindow, InteractionHelper.ConfirmationType.Save, null);
        }
    }
}
