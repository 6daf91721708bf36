/*
 * Configures the shared document editor for correction invoices. On setup it narrows the
 * document-type choice to a single Correction entry and binds the injected correction service. On
 * later property changes it locks the type, shows the VAT summary, requires a contractor and
 * applies invoice access rights. Both methods read the editor's view model by casting the view's
 * DataContext.
 */
using System.Windows;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Invoices.Editors;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using System.Collections.Generic;

namespace CalteNix.Addax.Plus.Invoices {
    public class CorrectionInvoiceEditorProperties : IDocumentEditorProperties {
        public CorrectionInvoiceEditorProperties(ICorrectionService correctionService) {
            this.correctionService = correctionService;
        }
        private ICorrectionService correctionService;
        /// <summary>
        /// Computed on every read by delegating to DocumentHelpers.GetCounterNumber with the
        /// Correction type and the fixed argument 3.
        /// </summary>
        public int HandledCounterNumber {
            get {
                return DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, 3);
            }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView) {

            // The cast throws InvalidCastException if the DataContext is of another type. A null
            // DataContext gives a null viewModel, which then fails at the first assignment below.
            DocumentEditorViewModel viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;

            var correctionDocumentItem = new DocumentTypeItem {
                DisplayString = DocumentStrings.ResourceManager.GetString("Correction", ApplicationContext.CurrentCulture),
                DocumentType = DocumentTypes.Correction,
                DocumentSubtype = 0
            };
            // The dictionary holds only the correction entry, keyed by its localized name, so no
            // other type can be picked. A null resource string would be rejected as a dictionary
            // key.
            viewModel.AvailableDocumentTypes = new Dictionary<string, DocumentTypeItem> { { correctionDocumentItem.DisplayString, correctionDocumentItem } };
            viewModel.SelectedDocumentType = correctionDocumentItem;
            viewModel.UsedDocumentService = correctionService;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView) {
            DocumentEditorViewModel viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
            // Set again here so the correction service is used even if ChangeInitialProperties was
            // not called on this view.
            viewModel.UsedDocumentService = correctionService;
            viewModel.DocumentTypeEditable = false;
            viewModel.VatSummaryVisible = true;
            viewModel.ContractorRequired = true;
            InvoiceEditorProperties.AddAccessRights(documentEditorView);
        }
    }
}
