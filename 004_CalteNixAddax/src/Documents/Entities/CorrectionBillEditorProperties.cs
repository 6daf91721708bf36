/*
 * Configures the shared document editor for bill corrections of subtype 4. ChangeInitialProperties
 * offers a single bill correction type and binds the correction service. ChangeProperties binds
 * the same service again, locks the type choice, hides the VAT summary and sets the stock change
 * factor to -1, the opposite sign to the 0 used by both client order setups.
 */
using System.Collections.Generic;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using System;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Documents.Entities
{
    public class CorrectionBillEditorProperties : IDocumentEditorProperties
    {
        private ICorrectionService correctionService;

        public CorrectionBillEditorProperties(ICorrectionService correctionService)
        {
            this.correctionService = correctionService;
        }

        public int HandledCounterNumber
        {
            // Counter number for bill correction subtype 4, matching the DocumentSubtype of the
            // type item below.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.BillCorrection, 4); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            var documentTypeItem = new DocumentTypeItem
                                       {
                                           DisplayString = DocumentStrings.ResourceManager.GetString("BillCorrection", ApplicationContext.CurrentCulture),
                                           DocumentType = DocumentTypes.BillCorrection,
                                           DocumentSubtype = 4
                                       };
            var viewModel = ((DocumentEditorViewModel) documentEditorView.DataContext);
            viewModel.AvailableDocumentTypes = new Dictionary<String, DocumentTypeItem>
                                               {{documentTypeItem.DisplayString, documentTypeItem}};
            viewModel.SelectedDocumentType = documentTypeItem;
            // The service is bound here as well as in ChangeProperties, so it is set whichever of
            // the two methods has run.
            viewModel.UsedDocumentService = correctionService;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            var viewModel = ((DocumentEditorViewModel) documentEditorView.DataContext);
            viewModel.UsedDocumentService = correctionService;
            viewModel.DocumentTypeEditable = false;
            viewModel.VatSummaryVisible = false;
            viewModel.UsedStockChangeFactor = -1;
        }
    }
}
