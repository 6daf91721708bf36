/*
 * Turns entity browser contents, plain DataTables and business documents into Excel workbooks, PDF
 * print previews and XML. The browser paths read column widths from configuration and let the user
 * adjust them in a modal details dialog. They then flatten the visible rows into a DataTable
 * through GetDataForExport and hand that table to a document builder on a BackgroundWorker. A
 * progress view is shown before each worker starts and hidden in the matching completion handler,
 * which reports errors or opens the print preview. Document exports go through a parameters
 * window, and XML export builds an XDocument in memory without touching disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Data;
using CalteNix.Addax.Exports.Excel;
using CalteNix.Addax.Exports.Pdf;
using CalteNix.Addax.Exports.Views;
using CalteNix.Addax.Exports.Views.ViewModels;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Printing.Views.ViewModels;
using CalteNix.Addax.Users;
using Microsoft.Win32;
using NPOI.HSSF.Util;


namespace CalteNix.Addax.Exports.Helpers
{
    /// <summary>
    /// Keeps state between calls only through bgWork, which each background export replaces; the
    /// view factories produce a fresh window on every call.
    /// </summary>
    public class ExportHelper
    {
        /// <summary>
        /// Called once per export or print, so every dialog starts from a new view and view model.
        /// </summary>
        private readonly Func<ExportDetailsView> createExportDetailsView;
        private readonly PdfDocumentFromBrowserContentBuilder pdfBuilder;
        private readonly Func<PrintPreviewView> createPreviewPrintView;
        /// <summary>
        /// Also the declared type of the local builder choice in ExportContentToExcel, so
        /// exportFormatted has to be assignable to it.
        /// </summary>
        private readonly ExcelDocumentBuilderBase<DataTable, ExportParameters> excelBuilder;
        /// <summary>
        /// Overwritten by each background export; handlers are attached only to the new instance,
        /// so an earlier worker keeps its own completion handler.
        /// </summary>
        private BackgroundWorker bgWork;
        private Func<DocumentExportParametersView> createDocumentExportParametersView;
        private ExportFormatted exportFormatted;

        public ExportHelper(
            Func<ExportDetailsView> createExportDetailsView, 
            PdfDocumentFromBrowserContentBuilder pdfBuilder, 
            ExcelDocumentFromBrowserContentBuilder excelBuilder, 
            ExportFormatted exportFormatted,
            Func<PrintPreviewView> createPreviewPrintView,
            Func<DocumentExportParametersView> createDocumentExportParametersView
            )
        {
            this.createExportDetailsView = createExportDetailsView;
            this.createPreviewPrintView = createPreviewPrintView;
            this.pdfBuilder = pdfBuilder;
            this.excelBuilder = excelBuilder;
            this.createDocumentExportParametersView = createDocumentExportParametersView;
            this.exportFormatted = exportFormatted;
        }

        /// <summary>
        /// Exports the rows currently visible in the browser's view to an .xlsx file the user
        /// picks; the file write runs on a background worker and ExportToExcelCompleted reports the
        /// outcome.
        /// </summary>
        public void ExportContentToExcel<T>(AdvancedUserControlViewModel<T> browser) where T : Entity
        {
            string tableName;
            // tableName receives the localized table name, used below as the suggested file name.
            ExportParameters exportParameters = PrepareExportParameters(browser, out tableName);

            ExportDetailsView window = createExportDetailsView();
            
            ((ExportDetailsViewModel)window.DataContext).CurrentEntity = exportParameters;
            // The dialog edits the same ExportParameters instance assigned just above, so once
            // ShowDialog returns, its widths, PerformExport and FormatByCategories reflect the
            // user's choices.
            window.ShowDialog();
            // Closing or cancelling the dialog without setting PerformExport ends here, before any
            // file dialog appears.
            if (!exportParameters.PerformExport) return;

            SaveFileDialog saveDoc = new SaveFileDialog
            {
                FileName = tableName,
                DefaultExt = ".xlsx",
                Filter = "Excel documents (.xlsx)|*.xlsx",
            };
            if (saveDoc.ShowDialog() == true)
            {
                string path = saveDoc.FileName;
                // File.OpenWrite does not truncate, so an older, longer file would keep trailing
                // bytes after the new content; deleting it first avoids that.
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch (IOException e)
                    {
                        InteractionHelper.ShowErrorMessage("Nie można usunąć pliku. Sprawdź czy jest dostęp do pliku i czy nie jest on aktualnie używany.");
                    }
                }

                // Built on the calling thread before the worker starts, so the worker only touches
                // the finished DataTable and never the browser's view.
                DataTable exportData = GetDataForExport(
                    browser,
                    exportParameters.ColumnsWidth,
                    exportParameters.FormatByCategories);


                // Category formatting switches to the exportFormatted builder; in that case
                // GetDataForExport has already appended the two category columns this builder
                // receives.
                var usedBuilder = excelBuilder;
                if (exportParameters.FormatByCategories) usedBuilder = exportFormatted;
                
                bgWork = new BackgroundWorker { WorkerReportsProgress = true };
                bgWork.DoWork += (s, a) =>
                {
                // The builder returns a complete document stream, which is copied into the target
                // file; both streams are disposed before the path is stored as the result.
                using (Stream ms = usedBuilder.GetExcelDocumentStream(exportData, exportParameters))
                    using (Stream fileStream = File.OpenWrite(path))
                    {
                        ms.CopyTo(fileStream);
                    }
                a.Result = path;
                };


                // Runs once DoWork finishes or throws; an exception from DoWork reaches the
                // handler as Error instead of propagating here.
                bgWork.RunWorkerCompleted += ExportToExcelCompleted;

                // Shown before the worker starts so it stays up while the work runs;
                // ExportToExcelCompleted hides it.
                InteractionHelper.ShowProgressView();
                bgWork.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Builds default export parameters from the configuration entry keyed by the browser's
        /// ControlName. It adds one ColumnWidthParameter per property of T that carries a
        /// LocalizedDescriptionAttribute, in ascending attribute Order, named by its localized
        /// description.
        /// </summary>
        private static ExportParameters PrepareExportParameters<T>(AdvancedUserControlViewModel<T> browser, out string tableName) where T : Entity
        {
            IEnumerable<PropertyInfo> properties = typeof(T).GetProperties()
                .Where(prop => prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false).Length != 0);
 
            ExportParameters exportParameters = new ExportParameters
            {
                ControlName = browser.ControlName
            };
            
            string[] exportIndexesStr = Configuration.Root["Printing"]["TablesColumnToExport"][browser.ControlName].SimpleValue.Split(';');
            // Blank entries, including the empty one after a trailing semicolon, are dropped, and
            // the list is then padded with width 1 up to the property count. Example: "2;0;;3"
            // with five properties gives 2, 0, 3, 1, 1. A non-numeric entry makes double.Parse
            // throw here.
            List<double> exportIndexes = exportIndexesStr.Where(str => !string.IsNullOrWhiteSpace(str)).Select(double.Parse).ToList();

            while (exportIndexes.Count < properties.Count()) exportIndexes.Add(1);

            

            int i = 0;
            foreach (PropertyInfo prop in properties.OrderBy(prop => ((LocalizedDescriptionAttribute)prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)[0]).Order))
            {
                LocalizedDescriptionAttribute desc = (LocalizedDescriptionAttribute)prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)[0];
                string columnName = LocalizedEnumSource<string>.GetStringResource(desc);
                // A width of 0 or less marks the column as not exported; GetDataForExport applies
                // the same test to ColumnWidth.
                exportParameters.ColumnsWidth.Add(new ExportParameters.ColumnWidthParameter { ColumnName = columnName, ColumnWidth = exportIndexes[i], ColumnExport = exportIndexes[i] > 0 });
                // Keeps the index from passing the last width, so entries beyond the property
                // count go unused.
                if (i < exportIndexes.Count - 1)
                {
                    i++;
                }
            }

            // The same resource lookup serves as the file name and, with a prefix, as the dialog
            // title.
            tableName = ConfigStrings.ResourceManager.GetString(browser.ControlName, ApplicationContext.CurrentCulture);
            exportParameters.Title = "Eksport z: " + tableName;
            return exportParameters;
        }

        /// <summary>
        /// Exports an already built table synchronously with only a title set; unlike the browser
        /// path there is no details dialog and no worker, so the calling thread waits for the
        /// write.
        /// </summary>
        public void ExportDataTableToExcel(DataTable data, string title, string fileNameBegin = "podsumowanie")
        {
            SaveFileDialog saveDoc = new SaveFileDialog
            {
                FileName = fileNameBegin+".xlsx",
                DefaultExt = ".xlsx",
                Filter = "Excel documents (.xlsx)|*.xlsx",
            };
            if (saveDoc.ShowDialog() == true)
            {
                string path = saveDoc.FileName;
                if (File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch (IOException)
                    {
                        InteractionHelper.ShowErrorMessage("Nie można usunąć pliku. Sprawdź czy jest dostęp do pliku i czy nie jest on aktualnie używany.");
                        // Stops here rather than writing into a file that could not be removed.
                        return;
                    }
                }

                ExportParameters exportParameters = new ExportParameters { Title = title };

                using (Stream ms = excelBuilder.GetExcelDocumentStream(data, exportParameters))
                    using (Stream fileStream = File.OpenWrite(path))
                    {
                        ms.CopyTo(fileStream);
                    }

            }

            InteractionHelper.ShowStatusWindow("Eksport zakończony");
        }

        /// <summary>
        /// Prints the browser's visible rows: fills the details dialog with configured widths,
        /// builds the DataTable, renders a PDF on a background worker, and lets
        /// ExportToPdfCompleted open the preview.
        /// </summary>
        public void PrintBrowserContent<T>(AdvancedUserControlViewModel<T> browser) where T : Entity
        {
            ExportDetailsView window = createExportDetailsView();

            IEnumerable<PropertyInfo> properties = typeof(T).GetProperties()
                .Where(prop => prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false).Length != 0);
            
            // Uses the view model's own CurrentEntity rather than a new ExportParameters, so the
            // widths added below are the ones the dialog shows.
            ExportParameters exportParameters = ((ExportDetailsViewModel)window.DataContext).CurrentEntity;
            
            double[] exportIndexes;
            try
            {
                // Unlike PrepareExportParameters, blank entries are not dropped, so a trailing
                // semicolon makes double.Parse fail and the method returns before the dialog
                // opens.
                exportIndexes = Array.ConvertAll(Configuration.Root.ChildrenDictionary["Printing"].ChildrenDictionary["TablesColumnToExport"].ChildrenDictionary[browser.ControlName].SimpleValue.Split(';'), double.Parse);
            }
            catch (Exception)
            {
                InteractionHelper.ShowErrorMessage("Niepoprawne wartości domyślne szerokości kolumn. Powinny to być liczby zmiennoprzecinkowe oddzielone średnikami.");
                return;
            }

            int i = 0;
            foreach (PropertyInfo prop in properties.OrderBy(prop => ((LocalizedDescriptionAttribute)prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)[0]).Order))
            {
                LocalizedDescriptionAttribute desc = (LocalizedDescriptionAttribute)prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)[0];
                string columnName = LocalizedEnumSource<string>.GetStringResource(desc);
                exportParameters.ColumnsWidth.Add(new ExportParameters.ColumnWidthParameter { ColumnName = columnName, ColumnWidth = exportIndexes[i] });
                // When the configuration lists fewer widths than properties, the last width
                // repeats for the rest: "2;1" with four properties gives 2, 1, 1, 1. ColumnExport
                // is left unset on this path.
                if (i < exportIndexes.Length - 1)
                {
                    i++;
                }
            }

            window.ShowDialog();

            // Read again after the dialog, so the title and everything below use whatever entity
            // the view model holds once it closes.
            exportParameters = ((ExportDetailsViewModel)window.DataContext).CurrentEntity;

            exportParameters.Title = "Wydruk z: " + ConfigStrings.ResourceManager.GetString(browser.ControlName, ApplicationContext.CurrentCulture);

            if (!exportParameters.PerformExport) return;

            DataTable printData = GetDataForExport(
                browser,
                exportParameters.ColumnsWidth,
                exportParameters.FormatByCategories);




            bgWork = new BackgroundWorker {WorkerReportsProgress = true};

            bgWork.DoWork += (s, a) =>
                                 {
                                     // A relative path, so the PDF lands in the process's current
                                     // working directory and is overwritten on every print.
                                     string path = "export.pdf";
                                     using (Stream ms = pdfBuilder.GetPdfDocumentStream(printData, exportParameters))
                                     {
                                         // Deleted before writing because File.OpenWrite would
                                         // otherwise leave bytes from a longer previous PDF.
                                         if (File.Exists(path)) File.Delete(path);
                                         using (Stream fileStream = File.OpenWrite(path))
                                         {
                                             ms.CopyTo(fileStream);
                                         }
                                     }
                                     a.Result = path;
                                 };
            bgWork.RunWorkerCompleted += ExportToPdfCompleted;
            
            InteractionHelper.ShowProgressView();
            bgWork.RunWorkerAsync();
        }

        /// <summary>
        /// Flattens the browser's current view into a DataTable. It makes one column per attributed
        /// property whose configured width is above 0, in attribute Order, typed as the property
        /// type with Nullable&lt;&gt; unwrapped, and can add category columns at the end.
        /// </summary>
        public DataTable GetDataForExport<T>(AdvancedUserControlViewModel<T> browser, List<ExportParameters.ColumnWidthParameter> columnsWidth, bool addCategories)
            where T : Entity
        {
            // Takes the items as the view currently presents them, so its filtering and sorting
            // carry over into the export.
            List<T> data = browser.CurrentView.View.Cast<T>().ToList();

            List<PropertyInfo> properties = typeof(T).GetProperties()
                                                    .Where(prop => prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false).Length != 0)
                                                    .ToList();
            properties = properties.OrderBy(prop => ((LocalizedDescriptionAttribute)prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)[0]).Order).ToList();

            DataTable result = new DataTable("ViewData");

            List<PropertyInfo> skippedProps = new List<PropertyInfo>();

            foreach (PropertyInfo prop in properties)
            {
                LocalizedDescriptionAttribute desc = (LocalizedDescriptionAttribute)prop.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)[0];
                string columnName = LocalizedEnumSource<string>.GetStringResource(desc);
                // Single needs exactly one width entry per localized column name; a missing or
                // duplicated name throws. Example: properties A (width 2), B (0) and C (1) give
                // columns A and C, and B goes to skippedProps.
                if (columnsWidth.Single(colw => colw.ColumnName == columnName).ColumnWidth > 0)
                {
                    // DataColumn cannot take a Nullable<> type, so the underlying type is used and
                    // the column allows nulls instead.
                    if (Nullable.GetUnderlyingType(prop.PropertyType) != null)
                    {
                        var col = new DataColumn(columnName, Nullable.GetUnderlyingType(prop.PropertyType));
                        col.AllowDBNull = true;
                        result.Columns.Add(col);
                    }
                    else result.Columns.Add(new DataColumn(columnName, prop.PropertyType));
                    
                }
                else
                {
                    skippedProps.Add(prop);
                }
            }

            // The category properties are looked up by name and appended after the ordered ones,
            // matching the two string columns added at the end of the table; Single throws if T
            // lacks either property.
            if (addCategories)
            {
                properties.Add(typeof (T).GetProperties().Single(prop => prop.Name == "ProductCategory"));
                properties.Add(typeof(T).GetProperties().Single(prop => prop.Name == "ProductSubcategory"));
                result.Columns.Add(new DataColumn("ProductCategory", typeof (string)));
                result.Columns.Add(new DataColumn("ProductSubcategory", typeof(string)));
            }
            
            foreach (T entity in data)
            {
                int i = 0;
                DataRow row = result.NewRow();
                foreach (PropertyInfo prop in properties)
                {
                    // Skipping here keeps i in step with the table's columns, which leave out the
                    // skipped properties: in the A/B/C example, A goes to row[0] and C to row[1].
                    if (skippedProps.Contains(prop)) continue;

                    // DataRow stores missing values as DBNull, so a null property value is
                    // converted.
                    row[i] = prop.GetValue(entity, null) ?? DBNull.Value;
                    i++;
                }
                result.Rows.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Runs after the Excel worker ends; it always hides the progress view, then shows either
        /// the exception message or the completion status.
        /// </summary>
        private void ExportToExcelCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            InteractionHelper.HideProgressView();
            if (runWorkerCompletedEventArgs.Error != null)
            {
                InteractionHelper.ShowErrorMessage("Eksport nie powiódł się: " + runWorkerCompletedEventArgs.Error.Message);
                return;
            }
            InteractionHelper.ShowStatusWindow("Eksport zakończony");
        }

        /// <summary>
        /// Runs after the PDF worker ends; on failure it hides progress and shows the error,
        /// otherwise it opens a non-modal preview of the file whose path DoWork stored in Result.
        /// </summary>
        private void ExportToPdfCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            if (runWorkerCompletedEventArgs.Error != null)
            {
                InteractionHelper.HideProgressView();
                InteractionHelper.ShowErrorMessage("Eksport nie powiódł się: " + runWorkerCompletedEventArgs.Error.Message);
                return;
            }
            // Otherwise the progress view is hidden only when a path came back.
            if (runWorkerCompletedEventArgs.Result != null)
            {
                // Each print gets a new preview window, which receives only the file path; the
                // progress view is hidden just before the preview is shown.
                PrintPreviewView previewView = createPreviewPrintView();
                ((PrintPreviewViewModel)previewView.DataContext).SetPdfToPrint((string)runWorkerCompletedEventArgs.Result);
                InteractionHelper.HideProgressView();
                previewView.Show();
            }
        }


        /// <summary>
        /// Exports one document through its parameters window. With toTempFolder the export runs at
        /// once to a generated file in the temp files folder and the window is never shown;
        /// otherwise the window opens modally for the user.
        /// </summary>
        public void ExportDocumentToExcel(Document documentToExport, bool toTempFolder = false)
        {
            DocumentExportParametersView view = createDocumentExportParametersView();
            view.SetDocumentToExport(documentToExport);
            if (toTempFolder)
            {
                var viewModel = (DocumentExportParametersViewModel) view.DataContext;
                // The file name is the document type name followed by the number with forward and
                // back slashes turned into hyphens, so the number cannot create subfolders: number
                // "12/A" becomes "12-A" before ".xlsx".
                viewModel.DefaultPath = Path.Combine(Constants.TempFilesPath, DocumentHelpers.GetDocumentName(documentToExport.DocumentType, documentToExport.DocumentSubtype) + documentToExport.DocumentNumber.Replace("/", "-").Replace("\\", "-") + ".xlsx");
                // Runs the same command as the window's Export button, using the DefaultPath set
                // above.
                viewModel.ExportCommand.Execute(null);
            }
            else
            {
                view.ShowDialog();
            }
            
        }

        /// <summary>
        /// Builds an in-memory XML description of the document: a Document root holding Header, an
        /// optional Contractor, Positions and Payments, in that order.
        /// </summary>
        public XDocument ExportDocumentToXml(Document doc)
        {
            XDocument docXml = new XDocument();
            XElement contractor = null;
            if (doc.ReceiverContractor != null)
            {
                // LINQ to XML ignores null content, so a contractor field that is null yields an
                // empty element rather than an error.
                contractor = new XElement("Contractor", new XElement("NIP", doc.ReceiverContractor.Nip), new XElement("Name", doc.ReceiverContractor.Name), new XElement("Street", doc.ReceiverContractor.Street), new XElement("PostCode", doc.ReceiverContractor.PostCode), new XElement("City", doc.ReceiverContractor.City));    
            }

            XElement xdoc = new XElement("Document", new XElement("Header",
                                                        new XElement("Type", doc.DocumentType),
                                                        new XElement("Subtype", doc.DocumentSubtype)
                                                        ));
            var positions = new XElement("Positions");
            foreach (DocumentPosition pos in doc.Positions)
            {
                positions.Add(new XElement("Position",
                    new XElement("OfferCode", pos.PositionCode),
                    new XElement("Name", pos.PositionName),
                    new XElement("Quantity", pos.Quantity),
                    new XElement("GrossPrice", pos.GrossPrice),
                    new XElement("PurchaseNetPrice", pos.PurchasePrice),
                    new XElement("Discount", pos.Discount)
                ));
            }

            var payments = new XElement("Payments");
            foreach (PossiblePaymentValue pay in doc.PaymentsValues)
            {
                // The payment type enum is written as its integer value, not its name.
                payments.Add(new XElement("Payment",
                    new XElement("PaymentType", (int)pay.PaymentType),
                    new XElement("Value", pay.PaymentValue)
                ));
            }


            // Inserted after Header and before Positions only when a receiver contractor exists;
            // otherwise the element is left out entirely.
            if (contractor!=null) xdoc.Add(contractor);
            xdoc.Add(positions);
            xdoc.Add(payments);
            docXml.Add(xdoc);
            return docXml;
        }
    }
}
