/*
 * Configures a shared document editor view for bills. ChangeInitialProperties offers the plain
 * bill and pro forma bill as selectable types and preselects the plain one. ChangeProperties binds
 * the bill service, sets a stock change factor of -1, makes the contractor visible and required,
 * and then sets bill access rights on the panel buttons. Both methods cast the view's DataContext
 * to DocumentEditorViewModel, so they need a view whose DataContext already holds that view model.
 * HandledCounterNumber links this configuration to the counter for the bill type with no subtype.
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

    internal class BillEditorProperties : IDocumentEditorProperties
    {
        /// <summary>
        /// Handed to the view model as its document service each time ChangeProperties runs.
        /// </summary>
        private IBillService billService;

        public BillEditorProperties(IBillService billService)
        {
            this.billService = billService;
        }

        /// <summary>
        /// Asks for the counter of the bill type with no subtype; ProFormaBillEditorProperties asks
        /// for the same type with the pro forma subtype.
        /// </summary>
        public int HandledCounterNumber
        {
            get { return DocumentHelpers.GetCounterNumber(DocumentTypes.Bill, DocumentSubtypes.None); }
        }

        public void ChangeInitialProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            // Plain bill entry, with its caption read from DocumentStrings in the current culture.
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

            // The dictionary is keyed by the localized caption, so if both resource strings came
            // back identical the initializer would throw on the duplicate key.
            vm.AvailableDocumentTypes = new Dictionary<string, DocumentTypeItem> { { specificationDocumentTypeItem.DisplayString, specificationDocumentTypeItem }, { proFormaBillDocumentTypeItem.DisplayString, proFormaBillDocumentTypeItem } };

            // The plain bill is preselected, and the pro forma entry stays available for
            // switching.
            vm.SelectedDocumentType = specificationDocumentTypeItem;
        }

        public void ChangeProperties(DocumentEditorView documentEditorView)
        {
            DocumentEditorViewModel vm = (DocumentEditorViewModel)documentEditorView.DataContext;

            vm.UsedDocumentService = billService;
            // ProFormaBillEditorProperties uses 0 for the same field.
            vm.UsedStockChangeFactor = -1;
            vm.ContractorVisible = true;
            vm.ContractorRequired = true;
            vm.DocumentTypeEditable = true;
            // The stock action is switched on only when a "Stock" configuration node exists and
            // its "UseStock" value is true. This method never sets the flag to false, so otherwise
            // it keeps its earlier value. The cast throws if the stored value is not a bool.
            if (Configuration.Root.ChildrenDictionary.ContainsKey("Stock"))
            {
                bool stockUsing = (bool)Configuration.Root["Stock"]["UseStock"].GetValue();
                if (stockUsing)
                {
                    vm.PerformStockAction = true;
                }
            }
            // Access rights are set after the view model has been configured.
            AddAccessRights(documentEditorView);
        }

        /// <summary>
        /// Assigns required rights by position to the first five buttons registered under
        /// "DocumentPanel". The view must therefore register at least five buttons there, in the
        /// expected order. After the assignments it calls RebuildCommands on the view.
        /// </summary>
        private static void AddAccessRights(DocumentEditorView documentEditorView)
        {
            IList<CalteNix.Addax.Controls.RegisterButton> registeredButtonsList = documentEditorView.registeredButtons["DocumentPanel"];
            registeredButtonsList[0].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight() };
            // The second button needs both the edit right and the print right.
            registeredButtonsList[1].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight(), BillAccessRights.GetBillPrintAccessRight() };
            registeredButtonsList[2].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillPrintAccessRight() };
            registeredButtonsList[3].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight() };
            registeredButtonsList[4].RequiredAccesRights = new AccessRight[] { BillAccessRights.GetBillEditAccessRight() };
            documentEditorView.RebuildCommands();
        }
    }
}
