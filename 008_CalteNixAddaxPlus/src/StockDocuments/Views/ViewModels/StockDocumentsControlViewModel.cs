/*
 * Backs the stock document table: it filters the document list, opens editors, payment browsers,
 * choosers and print dialogs, and reloads documents from the stock service by id. The three
 * payment toggles and the contractor constraint are read by ViewFilter. Each of their setters
 * refreshes the view so the filter runs again with the new values. Views are made through injected
 * factories, so each action gets a fresh window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Config;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.StockDocuments.Entities;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Plus.Database;

namespace CalteNix.Addax.Plus.StockDocuments.Views.ViewModels
{
	public class StockDocumentsControlViewModel : AdvancedUserControlViewModel<Document>, IDocumentControlViewModel
	{
		//Fields
		private IStockDocumentsService stockDocumentsService;
		/// <summary>
		/// Backing fields for the three payment toggles read by CheckPaymentView: paid, unpaid and
		/// not yet due, and unpaid and overdue.
		/// </summary>
		private bool showPaidDocuments;
		private bool showNotPaidDocuments;
		private bool showDueNotPaidDocuments;
		private Func<PaymentBrowserView> createPaymentBrowserView;
		private Func<PaymentEditorView> createPaymentEditor;
		private Func<PrintOptionsView> createPrintOptionsView;
		private Contractor constraintContractor;
		private DocumentEditorFactory documentEditorFactory;
		private Func<ChooserView> createChooserView;
		private Func<DocumentTypeChooserView> createDocumentTypeChooser;

		//Properties
		public override string ControlName
		{
			get { return "StockDocumentsTable"; }
		}

		//Constructors

		public StockDocumentsControlViewModel(ExportHelper exportHelper,
										  IStockDocumentsService stockDocumentsService,
										  StockDocumentsList stockDocumentsList,
										  DocumentEditorFactory documentEditorFactory,
										  Func<PaymentBrowserView> createPaymentBrowserView,
										  Func<PaymentEditorView> createPaymentEditor,
										  Func<PrintOptionsView> createPrintOptionsView,
										  Func<ChooserView> createChooserView,
										  Func<DocumentTypeChooserView> createDocumentTypeChooser
			)
			: base(exportHelper)
		{
			this.stockDocumentsService = stockDocumentsService;
			this.createPaymentBrowserView = createPaymentBrowserView;
			this.createPaymentEditor = createPaymentEditor;
			// The injected list becomes the table's data before the toggles below are set.
			CurrentList = stockDocumentsList;
			this.documentEditorFactory = documentEditorFactory;
			this.createPrintOptionsView = createPrintOptionsView;
			this.createChooserView = createChooserView;
			this.createDocumentTypeChooser = createDocumentTypeChooser;

			// All three categories start visible, so the initial view hides nothing on payment
			// grounds.
			ShowPaidDocuments = true;
			ShowNotPaidDocuments = true;
			ShowDueNotPaidDocuments = true;
		}

		public void UpdateUser()
		{
			// CurrentUser reads ApplicationContext directly and raises no change of its own, so
			// callers must invoke this after the user changes.
			RaisePropertyChanged("CurrentUser");
		}

		public User CurrentUser
		{
			get { return ApplicationContext.CurrentUser; }
		}

		#region filters
		protected override void ViewFilter(object sender, System.Windows.Data.FilterEventArgs e)
		{
			Document item = e.Item as Document;

			// Checks run in order and each returns on rejection; only a document that passes
			// payment, search, date and contractor checks reaches the final acceptance.
			if (!CheckPaymentView(e, item.PaymentTime, item.LeftToPay))
				return;

			if (!ContainsSearchTerm(e, item.ToString()))
				return;
			
			if (!DatesCorrect(e, item.CreationTime))
				return;

			if (ConstraintContractor != null)
			{
				// A contractor without a Nip is matched by Id. Otherwise the match is by Nip
				// alone, so separate contractor records sharing a Nip all pass.
				if (String.IsNullOrEmpty(constraintContractor.Nip))
				{
					if (item.ReceiverContractor.Id != ConstraintContractor.Id)
					{
						e.Accepted = false;
						return;
					}
				}
				else if (item.ReceiverContractor.Nip != ConstraintContractor.Nip)
				{
					e.Accepted = false;
					return;
				}
			}

			e.Accepted = true;
		}

		/// <summary>
		/// Sorts a document into one of three groups. A balance of 0 is paid. Any other balance is
		/// not yet due if the payment time is today or later, and overdue if it is earlier. For
		/// example, a balance of 20 with a payment time two days ago falls in the third group,
		/// hidden only when ShowDueNotPaidDocuments is false.
		/// </summary>
		private bool CheckPaymentView(System.Windows.Data.FilterEventArgs filterEventArgs, DateTime? paymentTime, decimal leftToPay)
		{
			if (!ShowPaidDocuments && leftToPay == 0)
			{
				filterEventArgs.Accepted = false;
				return false;
			}
			// With a null payment time both lifted comparisons are false, so an unpaid document
			// with no payment time passes both unpaid checks.
			if (!ShowNotPaidDocuments && leftToPay != 0
				&& paymentTime >= DateTime.Now.Date)
			{
				filterEventArgs.Accepted = false;
				return false;
			}
			if (!ShowDueNotPaidDocuments && leftToPay != 0
				&& paymentTime < DateTime.Now.Date)
			{
				filterEventArgs.Accepted = false;
				return false;
			}

			return true;
		}
		#endregion filters

		#region commands
		public System.Windows.Input.ICommand EditStockDocumentCommand
		{
			// Each read builds a new ActionCommand around the method.
			get { return new ActionCommand(EditStockDocument); }
		}

		public System.Windows.Input.ICommand NewStockDocumentCommand
		{
			get { return new ActionCommand(AddStockDocument); }
		}
		
		public System.Windows.Input.ICommand ShowPaymentsCommand
		{
			get { return new ActionCommand(ShowPayments); }
		}

		public System.Windows.Input.ICommand PrintManyDocumentsCommand
		{
			get { return new ActionCommand(PrintManyDocumentsAction); }
		}

		private void PrintManyDocumentsAction()
		{
			// Only documents that survived the current filter are offered in the chooser.
			List<Document> list =
							CurrentView.View.Cast<Document>().ToList();

			var view = createChooserView();
			view.SetSelectionList(list, true);
			view.ShowDialog();
			// The chooser is modal, so the selection is final here; if nothing was selected, no
			// print dialog opens.
			if (((ChooserViewModel)view.DataContext).SelectedDocuments.Count > 0)
			{
				PrintOptionsView printWindow = createPrintOptionsView();
				printWindow.PrintMany(((ChooserViewModel)view.DataContext).SelectedDocuments);
				printWindow.ShowDialog();
			}
		}

		public System.Windows.Input.ICommand NewDocumentCommand
		{
			get { return new ActionCommand(NewDocumentCommandAction); }
		}
		
		private void NewDocumentCommandAction()
		{
			 NewDocumentFromDocuments(createChooserView, createDocumentTypeChooser, documentEditorFactory, stockDocumentsService);
		}
		#endregion commands

		public void EditStockDocument()
		{
			if (SelectedEntity == null)
				return;

			// The editor is chosen by the counter number derived from the selected document's type
			// and subtype.
			var documentEditorView = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber((DocumentTypes)SelectedEntity.DocumentType,
																											   SelectedEntity.DocumentSubtype));

			var viewModel = (DocumentEditorViewModel)documentEditorView.DataContext;
			// Reloads the document by id rather than editing the table row. A null Id becomes 0
			// through GetValueOrDefault.
			viewModel.SetEntityForEdit(stockDocumentsService.GetById(SelectedEntity.Id.GetValueOrDefault()));

			documentEditorView.Show();
		}

		public void AddStockDocument()
		{
			// New documents always open the goods-received editor; another stock type must be
			// picked inside the editor.
			var documentEditorView = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.GoodsReceived));

			documentEditorView.Show();
		}

		public Contractor ConstraintContractor
		{
			get { return constraintContractor; }
			set
			{
				constraintContractor = value;
				// Refreshing reruns ViewFilter at once with the new constraint.
				CurrentView.View.SafeRefresh();
			}
		}

		#region commands
		//Commands
		private void ShowPayments()
		{
			if (SelectedEntity == null)
				return;

			var view = createPaymentBrowserView();
			view.SetDocumentForConstraint(SelectedEntity);
			view.Show();
		}
		#endregion commands

		public bool ShowPaidDocuments
		{
			get { return showPaidDocuments; }
			set
			{
				showPaidDocuments = value;
				// The check covers the constructor setting defaults, where CurrentView may not
				// exist yet.
				if (CurrentView != null)
					CurrentView.View.SafeRefresh();
				RaisePropertyChanged("ShowPaidDocuments");
			}
		}

		public bool ShowNotPaidDocuments
		{
			get { return showNotPaidDocuments; }
			set
			{
				showNotPaidDocuments = value;
				if (CurrentView != null)
					CurrentView.View.SafeRefresh();
				RaisePropertyChanged("ShowNotPaidDocuments");
			}
		}

		public bool ShowDueNotPaidDocuments
		{
			get { return showDueNotPaidDocuments; }
			set
			{
				showDueNotPaidDocuments = value;
				if (CurrentView != null)
					CurrentView.View.SafeRefresh();
				RaisePropertyChanged("ShowDueNotPaidDocuments");
			}
		}

		public virtual bool ShowStockModificationColumn
		{
			get
			{
				// Read from configuration on every access; the cast throws if the stored value is
				// not a bool.
				return (bool)Configuration.Root["Stock"]["ShowStockModificationColumn"].GetValue();
			}
		}

		protected override void PrintDuplicateAction()
		{
			if (SelectedEntity == null)
				return;

			PrintOptionsView printWindow = createPrintOptionsView();
			// Prints a duplicate of the document reloaded by id from the service, not of the row
			// held by the table.
			printWindow.PrintDuplicate(stockDocumentsService.GetById(SelectedEntity.Id.GetValueOrDefault()));
			printWindow.ShowDialog();
		}
	}
}
