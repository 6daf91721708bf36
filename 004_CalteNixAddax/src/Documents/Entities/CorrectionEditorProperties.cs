/*
 * Configures the shared document editor for corrections. It offers one fixed document type, binds
 * the correction service, sets a stock change factor of -1 and locks the type selector. Unlike the
 * bill and specification configurations, it sets no button access rights and does not read the
 * stock configuration.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using System.Collections.Generic;
    using CalteNix.Addax.Documents.Views;
    using CalteNix.Addax.Documents.Views.ViewModels;
    using CalteNix.Addax.Enumerations;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.InnerClasses;
    using CalteNix.Addax.Service;
    using CalteNix.Addax.Users;

    public class CorrectionEditorProperties : IDocumentEditorProperties
    {
        private ICorrectionService correctionService;

        public CorrectionEditorProperties(ICorrectionService correctionService)
        {
            this.correctionService = correctionService;
        }

        public int HandledCounterNumber
        {
            // Asks for the counter of the correction type with no subtype.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Correction, DocumentSubtypes.None); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            DocumentTypeItem correctionDocumentTypeItem =
                new DocumentTypeItem()
                {
                    DisplayString = DocumentStrings.ResourceManager.GetString("Correction", ApplicationContext.CurrentCulture),
                    DocumentType = DocumentTypes.Correction,
                    DocumentSubtype = DocumentSubtypes.None
                };

            // Only one type is offered, so the selector has nothing else to switch to.
            vm.AvailableDocumentTypes = new Dictionary<string, DocumentTypeItem> { { correctionDocumentTypeItem.DisplayString, correctionDocumentTypeItem } };

            vm.SelectedDocumentType = correctionDocumentTypeItem;
            
            // The service is set here as well as in ChangeProperties, so the view model has it
            // even when only ChangeInitialProperties has run.
            vm.UsedDocumentService = correctionService;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            vm.UsedDocumentService = correctionService;
            vm.DocumentTypeEditable = false;
            // Same factor as bills; specifications and pro forma bills use 0.
            vm.UsedStockChangeFactor = -1;
        }
    }
}
