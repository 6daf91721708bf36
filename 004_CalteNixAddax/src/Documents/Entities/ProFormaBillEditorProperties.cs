/*
 * Configures the shared document editor for pro forma bills. It offers the same two bill types as
 * BillEditorProperties but preselects the pro forma one. It binds the bill service with a stock
 * change factor of 0 and the stock action switched off, and applies the same bill rights to the
 * panel buttons. Both methods cast the view's DataContext to DocumentEditorViewModel.
 * HandledCounterNumber asks for the counter of the bill type with the pro forma subtype.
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

    internal class ProFormaBillEditorProperties : IDocumentEditorProperties
    {
        private IBillService billService;

        public ProFormaBillEditorProperties(IBillService billService)
        {
            this.billService = billService;
        }

        public int HandledCounterNumber
        {
            // Differs from BillEditorProperties only in the subtype argument.
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Bill, DocumentSubtypes.ProFormaBill); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            DocumentTypeItem specificationDocumentTypeItem =
                new DocumentTypeItem()
                {
                    DisplayString = DocumentStrings.ResourceManager.GetString("Bill", ApplicationContext.CurrentCulture),
                    DocumentType = DocumentTypes.Bill,
                    DocumentSubtype = DocumentSubtypes.None
                };
            DocumentTypeItem proFormaBillDocumentTypeItem =
                new DocumentTypeItem()
                {
                    DisplayString = DocumentStrings.ResourceManager.GetString("ProFormaBill", ApplicationContext.CurrentCulture),
                    DocumentType = DocumentTypes.Bill,
                    DocumentSubtype = DocumentSubtypes.ProFormaBill
                };

            // Keyed by localized caption, so two identical captions would make the initializer
            // throw on the duplicate key.
            vm.AvailableDocumentTypes = new Dictionary<string, DocumentTypeItem> { { specificationDocumentTypeItem.DisplayString, specificationDocumentTypeItem }, { proFormaBillDocumentTypeItem.DisplayString, proFormaBillDocumentTypeItem } };

            // Unlike the plain bill configuration, the pro forma entry is the one preselected.
            vm.SelectedDocumentType = proFormaBillDocumentTypeItem;

            // The type is made editable here, during initial setup, rather than in
            // ChangeProperties.
            vm.DocumentTypeEditable = true;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            vm.UsedDocumentService = billService;
            // A factor of 0, against -1 for plain bills.
            vm.UsedStockChangeFactor = 0;
            vm.ContractorVisible = true;
            vm.ContractorRequired = true;
            // Set to false unconditionally; the "Stock" configuration is not consulted for pro
            // forma bills.
            vm.PerformStockAction = false;
            
            AddAccessRights(documentEditorView);
        }

        /// <summary>
        /// Same positional rule as in BillEditorProperties: the first five "DocumentPanel" buttons
        /// get bill edit and/or print rights, and then RebuildCommands is called.
        /// </summary>
        private static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            IList<CalteNix.Addax.Controls.RegisterButton> registeredButtonsList = documentEditorView.registeredButtons["DocumentPanel"];
            registeredButtonsList[0].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight() };
            registeredButtonsList[1].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight(), BillAccessRights.GetBillPrintAccessRight() };
            registeredButtonsList[2].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillPrintAccessRight() };
            registeredButtonsList[3].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight() };
            registeredButtonsList[4].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight() };
            documentEditorView.RebuildCommands();
        }
    }
}
