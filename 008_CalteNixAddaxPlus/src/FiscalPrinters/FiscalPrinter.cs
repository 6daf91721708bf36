using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Plus.FiscalPrinters
{
	/// <summary>
	/// The class for representation fiscal printer.
	/// </summary>
	public abstract class FiscalPrinter : Entity
	{
		//Properties
		public const string CashierNameProperty = "CashierName";
		/// <summary>
		/// Each constant must match its property's name exactly, because the setters pass these
		/// strings to RaisePropertyChanged and listeners compare them by name. Renaming a property
		/// means updating its constant too.
		/// </summary>
		public const string CashRegisterNumberProperty = "CashRegisterNumber";
		public const string CommunicationProtocolVersionProperty = "CommunicationProtocolVersion";
		public const string ConnectedProperty = "Connected";
		public const string ErrorDescriptionProperty = "ErrorDescription";
		public const string ErrorOccurredProperty = "ErrorOccurred";
		public const string FiscalModeProperty = "FiscalMode";
		public const string LastCommandSuccessProperty = "LastCommandSuccess";
		public const string LastTransactionSuccessProperty = "LastTransactionSuccess";
		public const string OnlineProperty = "Online";
		public const string PrinterNameProperty = "PrinterName";
		public const string TransactionModeProperty = "TransactionMode";
		public const string VatRatesAvailableProperty = "VatRatesAvailable";
		public const string NumberOfPrintedReceiptsProperty = "NumberOfPrintedReceipts";
		public const string TotalizersStateProperty = "TotalizersState";
		public const string CashStateProperty = "CashState";

		/// <summary>
		/// CasierName property.
		/// </summary>
		private string cashierName;

		/// <summary>
		/// Cash register number property.
		/// </summary>
		private string cashRegisterNumber;

		/// <summary>
		/// Communication protocol version property.
		/// </summary>
		private string communicationProtocolVersion;

		/// <summary>
		/// Connected property.
		/// </summary>
		private bool connected;

		/// <summary>
		///Error description property.
		/// </summary>
		private string errorDescription;

		/// <summary>
		/// Error occued property.
		/// </summary>
		private bool errorOccurred;

		/// <summary>
		/// Fiscal mode property.
		/// </summary>
		private bool fiscalMode;

		/// <summary>
		/// Last command success property.
		/// </summary>
		private bool lastCommandSuccess;

		/// <summary>
		/// Last transaction success property.
		/// </summary>
		private bool lastTransactionSuccess;

		/// <summary>
		/// Online property.
		/// </summary>
		private bool online;

		/// <summary>
		/// Printer name property.
		/// </summary>
		private string printerName;

		/// <summary>
		/// Transaction mode property.
		/// </summary>
		private bool transactionMode;

		/// <summary>
		/// Number of printed receipts property.
		/// </summary>
		private decimal numberOfPrintedReceipts;

		/// <summary>
		/// Vat rates available stored as pair K:V/NameVatRate:VatRate dictionary.
		/// </summary>
		private Dictionary<string, decimal> vatRatesAvailable;

		/// <summary>
		/// Totalizer states property.
		/// </summary>
		private Dictionary<string, decimal> totalizersState;

		private decimal cashState;

		/// <summary>
		/// Method called in order to begin receipt printing.
		/// </summary>
		public abstract bool BeginReceipt();

		/// <summary>
		/// Method called in order to cancel last receipt printin.
		/// </summary>
		/// <returns>True if the process was successful.</returns>
		public abstract bool CancelReceipt();

		/// <summary>
		/// Initialize printing invoice.
		/// </summary>
		/// <param name="invoice">Invoice document object.</param>
		/// <param name="numberOfCopies">Number of copies to print.</param>
		public abstract bool BeginInvoice(Document invoice, int numberOfCopies);

		/// <summary>
		/// Abort printing invoice.
		/// </summary>
		public abstract bool CancelInvoice();
		
		/// <summary>
		/// Finish printing invoice.
		/// </summary>
		/// <param name="totalSummary">Total summary received from invoice object.</param>
		/// <param name="totalPayments">Total value. Sum of all payments.</param>
		/// <param name="documentNumber">Document number from: XXXX/XXXX</param>
		public abstract bool EndInvoice(decimal totalSummary, decimal totalPayments, string documentNumber);

		/// <summary>
		/// Method prints invoice document.
		/// </summary>
		/// <param name="documentPosition">Document position.</param>
		public abstract bool InvoiceLine(DocumentPosition documentPosition);

		/// <summary>
		/// Method gets info from cash box.
		/// </summary>
		/// <returns>True if the process was successful.</returns>
		public abstract bool CashInfo();

		/// <summary>
		/// Close connection to printer.
		/// </summary>
		public abstract void Disconnect();

		/// <summary>
		/// Method called in order to end receipt printing.
		/// </summary>
		/// <param name="totalSummary">Total summary amount of receipt to print.</param>
		/// <param name="documentNumber">Document number from: XXXX/XXXX</param>
		public abstract bool EndReceipt(decimal totalSummary, string documentNumber);

		/// <summary>
		/// Getting communication protocol info.
		/// </summary>
		public abstract void GetProtocolInfo();

		/// <summary>
		/// Method logs the cashier in on the printer.
		/// </summary>
		public abstract void LoginCashier();

		/// <summary>
		/// Method sets new party tax unit codes in the fiscal printer.
		/// </summary>
		/// <param name="amount">Amount to set.</param>
		/// <param name="newPtuCodes">Collection K:V vat_rate:ptu_code to set.</param>
		public abstract void SetNewPtuCodes(int amount, Dictionary<int, decimal> newPtuCodes);
		
		/// <summary>
		/// Adds to paper after or before printing.
		/// </summary>
		/// <param name="lines">Number of lines to add paper.</param>
		public abstract void MovePaper(int lines);

		/// <summary>
		/// Method called in order to enable or disable paper saving option.
		/// </summary>
		/// <param name="enabled">True to enable paper saving.</param>
		/// <returns>True if the process was successful.</returns>
		public abstract bool PaperSaving(bool enabled);

		/// <summary>
		/// Method called in order to print receipt item.
		/// </summary>
		/// <param name="positionToPrint">DocumentPosition object to print.</param>
		public abstract bool ReceiptLine(DocumentPosition positionToPrint);
		
		/// <summary>
		/// Method called in order to refresh the status of the printer.
		/// </summary>
		/// <returns>Returns true if the printer is ready for work, otherwise returns false.</returns>
		public abstract bool RefreshStatus();

		/// <summary>
		/// Rings a bell in printer.
		/// </summary>
		public abstract void RingBell();

		/// <summary>
		/// The method prepares the printer for work.
		/// </summary>
		/// <returns>True if the process was successful.</returns>
		public abstract bool PreparePrinter();
		
		/// <summary>
		/// Method sets new Receipt header.
		/// </summary>
		/// <param name="header">New receipt header.</param>
		public abstract void SetNewHeader(string header);

		/// <summary>
		/// Method send order to fiscal register to retransmit last response.
		/// </summary>
		public abstract bool SendErrRepeat();

		/// <summary>
		/// Method generates Total Daily report.
		/// </summary>
		public abstract bool DailyReport();

		/// <summary>
		/// Method generates PerriodicReport
		/// </summary>
		/// <param name="beginDate">Date begin</param>
		/// <param name="endDate">Date end</param>
		/// <param name="reportType">Type of report</param>
		public abstract bool PeriodicReport(DateTime beginDate, DateTime endDate, ReportTypes reportType);
		
		/// <summary>
		/// End receipt with payments.
		/// </summary>
		/// <param name="document">Document with payments.</param>
		public abstract bool EndReceiptPayments(Document document);

		/// <summary>
		/// Method for getting store and city stored in receipt header.
		/// </summary>
		/// <returns>String containing header.</returns>
		public abstract string GetHeader();


		#region FiscalPrinter API

		/// <summary>
		/// Method prints single receipt.
		/// </summary>
		/// <param name="receipt">Receipt</param>
		/// <returns>True when operation success else false.</returns>
		public virtual bool PrintReceipt(Document receipt)
		{
			// If BeginReceipt fails, nothing has been opened, so it returns without cancelling and
			// leaves TransactionMode unchanged.
			if (BeginReceipt())
			{
				// Set only after the printer has accepted the start, so listeners never see
				// transaction mode for a receipt that was never opened.
				TransactionMode = true;

				// With no positions, the loop is skipped and the receipt goes straight to
				// EndReceiptPayments.
				foreach (var position in receipt.Positions)
				{
					if (!ReceiptLine(position))
					{
						// The first rejected line stops the loop and the remaining positions are
						// never sent. The open receipt is cancelled so the printer does not stay
						// mid-transaction.
						return AbortReceipt();
					}
				}
				// A failure while closing with payments takes the same cancel path as a failed
				// line.
				if(!EndReceiptPayments(receipt)) return AbortReceipt();
			}
			else
			{
				return false;
			}
			
			// The result of RefreshStatus is ignored here. True means only that the receipt was
			// printed, not that the printer is ready afterwards.
			RefreshStatus();
			return true;
		}

		/// <summary>
		/// Prints an invoice with the same steps as PrintReceipt: begin, one call per position,
		/// then close. The first failure aborts the rest.
		/// </summary>
		public virtual bool PrintInvoice(Document invoice)
		{
			// On failure, nothing was opened, so it returns false without aborting.
			if (BeginInvoice(invoice, 0))
			{
				TransactionMode = true;

				foreach (var position in invoice.Positions)
				{
					if (!InvoiceLine(position))
					{
						// The first rejected position stops printing and the rest are not sent.
						return AbortReceipt();
					}
				}
				// The totals and number come from the invoice document itself, not from the
				// printed positions.
				if (!EndInvoice(invoice.TotalValue, invoice.TotalPaidValue, invoice.DocumentNumber)) 
					return AbortReceipt();
			}
			else
			{
				return false;
			}

			RefreshStatus();
			return true;
		}
		#endregion


		/// <summary>
		/// Order matters. The printer is cancelled first, then the flag is cleared, then status is
		/// read so it reflects the state after cancelling. The result of CancelReceipt is ignored,
		/// and this always returns false so callers can return it directly.
		/// </summary>
		private bool AbortReceipt()
		{
			CancelReceipt();
			TransactionMode = false;
			RefreshStatus();
			return false;
		}
		//Properties
		/// <summary>
		/// Name of cashier.
		/// </summary>
		public virtual string CashierName
		{
			get { return this.cashierName; }
			set
			{
				// The setter raises a change notification only when the value actually differs.
				// String == compares by content, so assigning an equal string raises nothing.
				if (value == this.cashierName) return;
				this.cashierName = value;
				this.RaisePropertyChanged(CashierNameProperty);
			}
		}

		/// <summary>
		/// Number of cash register.
		/// </summary>
		public virtual string CashRegisterNumber
		{
			get { return this.cashRegisterNumber; }
			set
			{
				if (value == this.cashRegisterNumber) return;
				this.cashRegisterNumber = value;
				this.RaisePropertyChanged(CashRegisterNumberProperty);
			}
		}

		/// <summary>
		/// Printer's communication protocol version.
		/// </summary>
		public virtual string CommunicationProtocolVersion
		{
			get { return this.communicationProtocolVersion; }
			set
			{
				if (value == this.communicationProtocolVersion) return;
				this.communicationProtocolVersion = value;
				this.RaisePropertyChanged(CommunicationProtocolVersionProperty);
			}
		}

		/// <summary>
		/// Is connected.
		/// </summary>
		public virtual bool Connected
		{
			get { return this.connected; }
			set
			{
				if (value == this.connected) return;
				this.connected = value;
				this.RaisePropertyChanged(ConnectedProperty);
			}
		}

		/// <summary>
		/// Describe last error occured.
		/// </summary>
		public virtual string ErrorDescription
		{
			get { return this.errorDescription; }
			set
			{
				if (value == this.errorDescription) return;
				this.errorDescription = value;
				this.RaisePropertyChanged(ErrorDescriptionProperty);
			}
		}

		/// <summary>
		/// Is the error occurred.
		/// </summary>
		public virtual bool ErrorOccurred
		{
			get { return this.errorOccurred; }
			set
			{
				if (value == this.errorOccurred) return;
				this.errorOccurred = value;
				this.RaisePropertyChanged(ErrorOccurredProperty);
			}
		}

		/// <summary>
		/// Fiscal mode is enabled.
		/// </summary>
		public virtual bool FiscalMode
		{
			get { return this.fiscalMode; }
		    set
			{
				if (value == this.fiscalMode) return;
				this.fiscalMode = value;
				this.RaisePropertyChanged(FiscalModeProperty);
			}
		}

		/// <summary>
		/// Last command sent to printer resulted with success.
		/// </summary>
		public virtual bool LastCommandSuccess
		{
			get { return this.lastCommandSuccess; }
			set
			{
				if (value == this.lastCommandSuccess) return;
				this.lastCommandSuccess = value;
				this.RaisePropertyChanged(LastCommandSuccessProperty);
			}
		}

		/// <summary>
		/// Last transaction success.
		/// </summary>
		public virtual bool LastTransactionSuccess
		{
			get { return this.lastTransactionSuccess; }
			set
			{
				if (value == this.lastTransactionSuccess) return;
				this.lastTransactionSuccess = value;
				this.RaisePropertyChanged(LastTransactionSuccessProperty);
			}
		}

		/// <summary>
		/// Is online.
		/// </summary>
		public virtual bool Online
		{
			get { return this.online; }
			set
			{
				if (value == this.online) return;
				this.online = value;
				this.RaisePropertyChanged(OnlineProperty);
			}
		}

		/// <summary>
		/// Connected printers name.
		/// </summary>
		public virtual string PrinterName
		{
			get { return this.printerName; }
			set
			{
				if (value == this.printerName) return;
				this.printerName = value;
				this.RaisePropertyChanged(PrinterNameProperty);
			}
		}

		/// <summary>
		/// Is the transaction in process.
		/// </summary>
		public virtual bool TransactionMode
		{
			get { return this.transactionMode; }
			set
			{
				if (value == this.transactionMode) return;
				this.transactionMode = value;
				this.RaisePropertyChanged(TransactionModeProperty);
			}
		}

		/// <summary>
		/// Vat rates available in fiscal register.
		/// </summary>
		public virtual Dictionary<string, decimal> VatRatesAvailable
		{
			get { return this.vatRatesAvailable; }
			set
			{
				// == on a dictionary compares references. Changing entries in the current
				// dictionary raises no notification; assign a new instance for listeners to be
				// told.
				if (value == this.vatRatesAvailable) return;
				this.vatRatesAvailable = value;
				this.RaisePropertyChanged(VatRatesAvailableProperty);
			}
		}

		/// <summary>
		/// Totalizer states read from register.
		/// </summary>
		/// <example>
		/// 21 - Tax Letter A
		/// 22 - Tax Letter B
		/// 23 - Tax Letter C
		/// 24 - Tax Letter D
		/// 25 - Tax Letter E
		/// 26 - Tax Letter F
		/// 27 - Tax Letter G
		/// </example>
		public virtual Dictionary<string, decimal> TotalizersState
		{
			get { return this.totalizersState; }
			set
			{
				// This compares references, as with VatRatesAvailable. Updating totals in the
				// existing dictionary is not reported to listeners.
				if (value == this.totalizersState) return;
				this.totalizersState = value;
				this.RaisePropertyChanged(TotalizersStateProperty);
			}
		}
		
		public virtual decimal NumberOfPrintedReceipts
		{
			get { return this.numberOfPrintedReceipts; }
			set
			{
				// Decimal == ignores scale, so assigning 5.0 where 5.00 is stored counts as equal
				// and raises nothing.
				if (value == this.numberOfPrintedReceipts) return;
				this.numberOfPrintedReceipts = value;
				this.RaisePropertyChanged(NumberOfPrintedReceiptsProperty);
			}
		}

		public virtual decimal CashState
		{
			get { return this.cashState; }
			set
			{
				// Decimal == compares by value regardless of scale: 10.5 and 10.50 are equal, and
				// the stored scale is kept.
				if (value == this.cashState) return;
				this.cashState = value;
				this.RaisePropertyChanged(CashStateProperty);
			}
		}
		
	}
}
