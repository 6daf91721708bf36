/*
 * Configures the shared document editor for specifications. It offers one fixed specification type
 * and binds the specification service with a stock change factor of 0. It hides the VAT summary,
 * makes the contractor optional, and turns the stock action on only when the configuration enables
 * stock. It then sets specification edit and print rights on the panel buttons. Both methods cast
 * the view's DataContext to DocumentEditorViewModel.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using System.Collections.Generic;

    using CalteNix.Addax.AccessRights;
    using CalteNix.Addax.AccessRights.AccesRightsObjects;
    using CalteNix.Addax.Config;
    using CalteNix.Addax.Documents.Views;
    using CalteNix.Addax.Documents.Views.ViewModels;
    using CalteNix.Addax.Enumerations;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.InnerClasses;
    using CalteNix.Addax.Service;
    using CalteNix.Addax.Users;

    internal class SpecificationEditorProperties : IDocumentEditorProperties
    {
        private ISpecificationService specificationService;

        public SpecificationEditorProperties(ISpecificationService specificationService)
        {
            this.specificationService = specificationService;
        }

        public int HandledCounterNumber
        {
            // Asks for the counter of the specification type with no subtype.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Specification, DocumentSubtypes.None); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            // The only entry, with its caption read from DocumentStrings in the current culture.
            DocumentTypeItem specificationDocumentTypeItem = 
                new DocumentTypeItem()
                    { 
                        DisplayString = DocumentStrings.ResourceManager.GetString("Specification", ApplicationContext.CurrentCulture), 
                        DocumentType = DocumentTypes.Specification, 
                        DocumentSubtype = DocumentSubtypes.None 
                    };

            // A single-entry dictionary, so the selector offers just this type.
            vm.AvailableDocumentTypes = new Dictionary<string, DocumentTypeItem> { { specificationDocumentTypeItem.DisplayString, specificationDocumentTypeItem } };

            vm.SelectedDocumentType = specificationDocumentTypeItem;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            vm.UsedDocumentService = specificationService;
            // Factor 0, as for pro forma bills.
            vm.UsedStockChangeFactor = 0;
            // Specifications are the only configuration here that hides the VAT summary.
            vm.VatSummaryVisible = false;
            vm.DocumentTypeEditable = true;
            vm.ContractorRequired = false;
            // First reset to false, so the flag ends up true only when a "Stock" node exists and
            // its "UseStock" value is true. The cast throws if that value is not a bool.
            vm.PerformStockAction = false;
            if (Configuration.Root.ChildrenDictionary.ContainsKey("Stock"))
            {
                bool stockUsing = (bool)Configuration.Root["Stock"]["UseStock"].GetValue();
                if (stockUsing)
                {
                    vm.PerformStockAction = true;
                }
            }
            AddAccessRights(documentEditorView);
        }

        /// <summary>
        /// Same positional layout as the bill classes, but using specification rights. The first
        /// five "DocumentPanel" buttons must exist, and RebuildCommands runs after the assignments.
        /// </summary>
        private static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            IList<CalteNix.Addax.Controls.RegisterButton> registeredButtonsList = documentEditorView.registeredButtons["DocumentPanel"];
            registeredButtonsList[0].RequiredAccesRights = new AccessRight[] { SpecificationAccessRights.GetSpecificationEditAccessRight() };
            // The second button needs both the edit right and the print right.
            registeredButtonsList[1].RequiredAccesRights = new AccessRight[] { SpecificationAccessRights.GetSpecificationEditAccessRight(), SpecificationAccessRights.GetSpecificationPrintAccessRight() };
            registeredButtonsList[2].RequiredAccesRights = new AccessRight[] { SpecificationAccessRights.GetSpecificationPrintAccessRight() };
            registeredButtonsList[3].RequiredAccesRights = new AccessRight[] { SpecificationAccessRights.GetSpecificationEditAccessRight() };
            registeredButtonsList[4].RequiredAccesRights = new AccessRight[] { SpecificationAccessRights.GetSpecificationEditAccessRight() };
            documentEditorView.RebuildCommands();
        }
    }
}
