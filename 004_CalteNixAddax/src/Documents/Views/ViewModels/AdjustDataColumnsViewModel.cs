/*
 * Walks the user through mapping the columns of imported tabular data before a document is built
 * from it. Setting ImportedData copies one row from its middle into AnalysedRow. RefreshPreview
 * turns that row, with ColumnSchema, into GeneratedDocumentPosition so the mapping can be
 * previewed. The constructor fills a set of document templates to pick from. NextCommand renames
 * the columns, hands the data, schema, chosen template and header flag to an import editor, shows
 * it and closes this view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Import;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    /// <summary>
    /// Each setter below compares by reference, or by value for the bool, and returns early, so
    /// assigning the same instance again raises no change notification.
    /// </summary>
    public class AdjustDataColumnsViewModel : EntityViewModel<Document>
    {
        public const string ImportedDataProperty = "ImportedData";
        public const string ColumnSchemaProperty = "ColumnSchema";
        public const string AnalyzedRowProperty = "AnalysedRow";
        public const string DocumentTypesAvailableProperty = "DocumentTypesAvailable";
        public const string SelectedDocumentTypeProperty = "SelectedDocumentType";
        public const string GeneratedDocumentPositionProperty = "GeneratedDocumentPosition";
        public const string FirstColumnHeaderProperty = "FirstColumnHeader";
      
        /// <summary>
        /// Holds a single row with the imported table's structure, used as the sample for the
        /// preview.
        /// </summary>
        private DataTable analysedRow;
        private  List<ColumnDataType> columnSchema;
        private DataTable importedData;
        private DocumentPosition generatedDocumentPosition;
        private Func<ImportDocumentEditorView> createImportDocumentEditorView;
        private Document selectedDocumentType;
        private Dictionary<string, Document> documentTypesAvailable;
        private bool firstColumnHeader;


        public AdjustDataColumnsViewModel(Func<ImportDocumentEditorView> createImportDocumentEditorView,IBillService billService)
        {
            this.createImportDocumentEditorView = createImportDocumentEditorView;
            CreateDocumentTypeCombo(billService);
           
        }

        /// <summary>
        /// Builds seven template documents, each a fresh billService.CreateNew() with its
        /// DocumentType and DocumentSubtype set, keyed by the label shown in the combo. The labels
        /// differ, so Add never meets a duplicate key. The first value is selected as the default.
        /// </summary>
        private void CreateDocumentTypeCombo(IBillService billService)
        {
            DocumentTypesAvailable = new  Dictionary<string, Document>();
            var tmpDocument = billService.CreateNew();
            tmpDocument.DocumentType = (short) DocumentTypes.Invoice;
            tmpDocument.DocumentSubtype = (short) InvoiceTypes.Vat;
            DocumentTypesAvailable.Add("Faktura Vat",tmpDocument);
            tmpDocument = billService.CreateNew();
            tmpDocument.DocumentType = (short) DocumentTypes.Invoice;
            tmpDocument.DocumentSubtype = (short) InvoiceTypes.ProForma;
            DocumentTypesAvailable.Add("Faktura Pro Forma", tmpDocument);

            tmpDocument = billService.CreateNew();
            tmpDocument.DocumentType = (short)DocumentTypes.Bill;
            tmpDocument.DocumentSubtype = (short) BillTypes.Normal;
            DocumentTypesAvailable.Add("Rachunek Sprzedaży", tmpDocument);
            tmpDocument = billService.CreateNew();
            tmpDocument.DocumentType = (short)DocumentTypes.Bill;
            tmpDocument.DocumentSubtype = (short)BillTypes.ProForma;
            DocumentTypesAvailable.Add("Rachunek Pro Forma", tmpDocument);

            tmpDocument = billService.CreateNew();
            tmpDocument.DocumentType = (short) DocumentTypes.StockReceive;
            tmpDocument.DocumentSubtype =(short) DocumentSubtypes.None;
            DocumentTypesAvailable.Add("Przyjęcie zwnętrzne",tmpDocument);

            tmpDocument = billService.CreateNew();
            tmpDocument.DocumentType = (short) DocumentTypes.StockExternalFade;
            tmpDocument.DocumentSubtype = (short) DocumentSubtypes.None;
            DocumentTypesAvailable.Add("Wydanie zwnętrzne", tmpDocument);

            tmpDocument = billService.CreateNew();
            tmpDocument.DocumentType = (short) DocumentTypes.StockInternalFade;
            tmpDocument.DocumentSubtype = (short) DocumentSubtypes.None;
            DocumentTypesAvailable.Add("Rozchód wewnętrzny", tmpDocument);
            SelectedDocumentType = DocumentTypesAvailable.Values.First();
        }

        /// <summary>
        /// Null is not handled here, because the row count is read right after the assignment.
        /// </summary>
        public virtual DataTable ImportedData
        {
            get { return importedData; }
            set
            {
                if (ReferenceEquals(value, importedData)) return;

                importedData = value;
                // With 5 rows, Rows.Count/2 is 2, so the third row is copied. With 4 rows it is
                // also index 2. With 1 row it is index 0. An empty table clears AnalysedRow, which
                // makes RefreshPreview do nothing.
                if (importedData.Rows.Count >= 1)
                {
                    // Clone copies the column structure without rows, so the copied ItemArray fits
                    // the columns one to one.
                    AnalysedRow = ImportedData.Clone();
                    AnalysedRow.Rows.Add(importedData.Rows[ImportedData.Rows.Count/2].ItemArray);
                }
                else
                {
                    AnalysedRow = null;
                }
                RaisePropertyChanged(ImportedDataProperty);
            }
        }


        public virtual List<ColumnDataType> ColumnSchema
        {
            get { return columnSchema; }
            set
            {
                if (ReferenceEquals(value, columnSchema)) return;

                columnSchema = value;

                RaisePropertyChanged(ColumnSchemaProperty);
            }
        }

        public virtual DataTable AnalysedRow
        {
            get { return analysedRow; }
            set
            {
                if (ReferenceEquals(value, analysedRow)) return;

                analysedRow = value;

                RaisePropertyChanged(AnalyzedRowProperty);
            }
        }


        public virtual DocumentPosition GeneratedDocumentPosition
        {
            get { return generatedDocumentPosition; }
            set
            {
                if (ReferenceEquals(value, generatedDocumentPosition)) return;

                generatedDocumentPosition = value;

                RaisePropertyChanged(GeneratedDocumentPositionProperty);
            }
        }

        public virtual Dictionary<string, Document> DocumentTypesAvailable
        {
            get { return documentTypesAvailable; }
            set
            {
                if (ReferenceEquals(value, documentTypesAvailable)) return;

                documentTypesAvailable = value;

                RaisePropertyChanged(DocumentTypesAvailableProperty);
            }
        }

        public virtual Document SelectedDocumentType
        {
            get { return selectedDocumentType; }
            set
            {
                if (ReferenceEquals(value, selectedDocumentType)) return;

                selectedDocumentType = value;

                RaisePropertyChanged(SelectedDocumentTypeProperty);
            }
        }

        public virtual bool FirstColumnHeader
        {
            get { return firstColumnHeader; }
            set
            {
                if (value == firstColumnHeader) return;

                firstColumnHeader = value;

                RaisePropertyChanged(FirstColumnHeaderProperty);
            }
        }

        /// <summary>
        /// Returns early when nothing was imported. Otherwise it rebuilds the preview position from
        /// the sample row using the current ColumnSchema, so it should be called after the schema
        /// changes.
        /// </summary>
        public void RefreshPreview()
        {
            if(AnalysedRow==null) return;
            GeneratedDocumentPosition = DocumentHelpers.GenerateDocumentPositionFromRow(AnalysedRow, ColumnSchema);
        }

        /// <summary>
        /// A new ActionCommand is created on each read of the property.
        /// </summary>
        public ICommand NextCommand
        {
            get { return new ActionCommand(ContinueDocumentImport); }
        }

        /// <summary>
        /// Expects ImportedData to have at least ColumnSchema.Count columns, since column i is
        /// indexed for every schema entry.
        /// </summary>
        private void ContinueDocumentImport()
        {
            var tmpDocumentEditor = createImportDocumentEditorView();
            for (int i = 0; i < ColumnSchema.Count; i++)
            {
                
                // Column 0 is renamed to "1:" plus the culture's display text of its data type,
                // column 1 to "2:…", and so on. The renaming happens before SetImportedData, so
                // the editor receives the renamed columns.
                ImportedData.Columns[i].ColumnName = (i+1) + ":" + ColumnSchema[i].DataType.GetEnumDisplayString(ApplicationContext.CurrentCulture);
            }
            tmpDocumentEditor.SetImportedData(ImportedData, ColumnSchema, SelectedDocumentType, FirstColumnHeader);
            // The editor is shown before RefreshOfferItem is called, and this view is closed only
            // after the hand-off is complete.
            tmpDocumentEditor.Show();
            tmpDocumentEditor.RefreshOfferItem();
            CloseAction();
        }

    }
}
