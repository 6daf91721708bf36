/*
 * Drives the contractor table: the injected ClientList becomes the current list, and each command
 * opens a window built by an injected factory. Edit opens the editor on a freshly loaded copy of
 * the selected contractor, and Add opens an empty editor subject to the demo limit. The payments,
 * bills, invoices and summary commands open browsers restricted to the selected contractor. Export
 * writes the rows the view currently shows to a text file.
 */
using System;
using System.IO;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Contractors.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Contractors.Views.ViewModels
{
    public class ContractorsControlViewModel : AdvancedUserControlViewModel<Contractor>
    {
        private readonly IContractorService contractorService;
        private readonly Func<ContractorEditorView> createClientEditorView;
        private readonly Func<PaymentBrowserView> createPaymentBrowserView;
        private readonly Func<DocumentsBrowserView> createBillBrowserView;
        private readonly Func<BillControl> createBillControl;
        private readonly AdditionalViewAction additionalViewAction;
        private Func<DocumentsSummaryView> createSummaryView;

        public ContractorsControlViewModel(ExportHelper exportHelper, IContractorService contractorService, 
            ClientList clientList, 
            AdditionalViewAction additionalViewAction,
            Func<ContractorEditorView> createClientEditorView, 
            Func<PaymentBrowserView> createPaymentBrowserView,
            Func<DocumentsBrowserView> createBillBrowserView,
            Func<BillControl> createBillControl,
            Func<DocumentsSummaryView>createSummaryView
            ) : base(exportHelper)
        {
            // Factories are stored rather than called, so each command opens a new window
            // instance.
            CurrentList = clientList;
            this.createClientEditorView = createClientEditorView;
            this.createBillControl = createBillControl;
            this.contractorService = contractorService;
            this.createPaymentBrowserView = createPaymentBrowserView;
            this.createBillBrowserView = createBillBrowserView;
            this.createSummaryView = createSummaryView;
            this.additionalViewAction = additionalViewAction;
        }

        public ICommand ExportClientCommand
        {
            get{
                // Each read of a command property returns a new ActionCommand.
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(
                    () =>
                    {
                        // The path is relative, so the file is written to the process's current
                        // directory, and an existing file is overwritten.
                        using (TextWriter writer = new StreamWriter(@"wszystkie_klienci.txt")) 
                        {       
                            // Iterates CurrentView.View, so only the rows the view currently shows
                            // are written, in their shown order.
                            foreach (Contractor pl in CurrentView.View)
                            {
                                // Writes one tab-separated line per contractor: name, NIP, post
                                // code, street, email and two phones. Null fields become empty
                                // text in the concatenation.
                                writer.WriteLine(pl.Name + "\t" + pl.Nip + "\t" + pl.PostCode + "\t" + pl.Street +
                                                 "\t" + pl.Email + "\t" + pl.Telephone1 + "\t" + pl.Telephone2);
                            }
                        }
            });}
        }

        public ICommand EditClientCommand
        {
            get
            {
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(EditClient);
            }
        }

        public ICommand ShowPaymentsCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(ShowPayments); }
        }

        public ICommand ContractorSummaryCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(ShowContractorSummary); }
        }
        public ICommand ShowBillsCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(ShowBills); }
        }

        public ICommand ShowInvoicesCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(ShowInvoices); }
        }

        public ICommand AddClientCommand
        {
            get { return new Microsoft.Expression.Interactivity.Core.ActionCommand(AddClient); }
        }
        
        public void EditClient()
        {
            if (SelectedEntity == null) return;
            // The editor receives a contractor reloaded by Id, not the list instance, so edits
            // stay off the table until a save publishes them; a null Id is looked up as 0.
            var editClientWindow = createClientEditorView.Invoke();

            ((ContractorEditorViewModel)editClientWindow.DataContext).SetEntityForEdit(contractorService.GetContractorById(SelectedEntity.Id.GetValueOrDefault()));
            // The editor is shown non-modally, so this method returns while it is still open.
            editClientWindow.Show();
                    
        }

        public void AddClient()
        {
            // The editor is created before the demo check, so it is built even when the limit
            // stops it from being shown.
            var createClientWindow = createClientEditorView.Invoke();

            if (ApplicationContext.IsDemoVersion)
                if (CurrentList.Items.Count > 20)
                {
                    InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 20 kontrahentów.");
                    return;
                }
            createClientWindow.Show();
        }

        public override string ControlName
        {
            get{return "ClientTable";}
        }

        private void ShowContractorSummary()
        {
            if (SelectedEntity == null) return;
            // The summary is shown modally, unlike the payment and document browsers.
            var summaryView = createSummaryView.Invoke();
            summaryView.SetConstraintContractor(SelectedEntity);
            summaryView.ShowDialog();
        }

        private void ShowPayments()
        {
            // Each display command does nothing when no contractor is selected.
            if (SelectedEntity == null) return;

            var paymentBrowserView = createPaymentBrowserView.Invoke();
            paymentBrowserView.SetContractorForConstraint(SelectedEntity);
            paymentBrowserView.Show();
        }
        private void ShowBills()
        {
            if (SelectedEntity == null) return;

            var browserView = createBillBrowserView.Invoke();
            // Bills and invoices share the DocumentsBrowserView type and differ only in the
            // control given to it: a new BillControl here, and one from additionalViewAction for
            // invoices.
            browserView.SetControlUsed(createBillControl.Invoke());
            browserView.SetContractorForConstraint(SelectedEntity);
            browserView.Show();
        }

        private void ShowInvoices()
        {
            if (SelectedEntity == null) return;

            var browser = createBillBrowserView.Invoke();
            browser.SetControlUsed(additionalViewAction.CreateInvoiceControl());
            browser.SetContractorForConstraint(SelectedEntity);
            browser.Show();
        }
    }
}
