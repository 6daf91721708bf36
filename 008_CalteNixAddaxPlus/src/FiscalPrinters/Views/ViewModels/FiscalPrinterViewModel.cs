/*
 * Drives the main fiscal printer window: it connects to the printer, refreshes its status and cash
 * information, and exposes four commands. Three commands open separate windows for the receipt
 * header, the VAT rates and the periodic report, using factory delegates injected in the
 * constructor. The daily report command instead asks the user for confirmation and calls
 * DailyReport on the connected printer directly.
 */
using CalteNix.Addax.Controls;
using System;
using CalteNix.Addax.Plus.Database;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.FiscalPrinters.Posnet;
using System.Windows;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels
{
    public class FiscalPrinterViewModel: EntityViewModel<FiscalPrinter>
    {
        /// <summary>
        /// Factories rather than window instances, so each command invocation creates a fresh
        /// window.
        /// </summary>
        private Func<FiscalReceiptHeaderView> createFiscalReceiptHeaderView;
        private Func<FiscalPrinterChangeVatRatesView> createfiscalPrinterChangeVatRatesView;
        private Func<FiscalPrinterPeriodicReportView> createFiscalPrinterPeriodicReportView;

        #region construction
        public FiscalPrinterViewModel(Func<FiscalReceiptHeaderView> createFiscalReceiptHeaderView,
            Func<FiscalPrinterChangeVatRatesView> createfiscalPrinterChangeVatRatesView,
            Func<FiscalPrinterPeriodicReportView> createFiscalPrinterPeriodicReportView,
            IReceiptService receiptService)
        {
            // When no printer connection is returned the constructor stops here, so RefreshStatus
            // and CashInfo are not called and the three factory fields stay null.
            CurrentEntity = PosnetFiscalPrinterOperations.ConnectToPrinter(receiptService);
            
            if (CurrentEntity == null)
                return;

            CurrentEntity.RefreshStatus();
            CurrentEntity.CashInfo();

            this.createFiscalReceiptHeaderView = createFiscalReceiptHeaderView;
            this.createfiscalPrinterChangeVatRatesView = createfiscalPrinterChangeVatRatesView;
            this.createFiscalPrinterPeriodicReportView = createFiscalPrinterPeriodicReportView;
        }
        #endregion construction

        #region public members

        #region properties

        #region ReceiptHeader
        /// <summary>
        /// Each read of a command property creates a new ActionCommand bound to the matching
        /// private method; the other three commands follow the same pattern.
        /// </summary>
        public ICommand ReceiptHeader
        {
            get
            {
                return new ActionCommand(ShowReceiptHeaderView);
            }
        }
        #endregion ReceiptHeader

        #region EditVatRates
        public ICommand EditVatRates
        {
            get
            {
                return new ActionCommand(EditVatRatesAction);
            }
        }
        #endregion EditVatRates

        #region CreateDailyReport
        public ICommand CreateDailyReport
        {
            get
            {
                return new ActionCommand(CreateDailyReportAction);
            }
        }
        #endregion CreateDailyReport

        #region CreatePeriodicReport
        public ICommand CreatePeriodicReport
        {
            get
            {
                return new ActionCommand(CreatePeriodicReportAction);
            }
        }
        #endregion CreatePeriodicReport
        #endregion properties
        #endregion public members

        #region private members
        #region ShowReceiptHeaderView
        private void ShowReceiptHeaderView()
        {
            // Show opens the window without blocking, so the command returns at once and repeated
            // invocations can open several header windows side by side.
            FiscalReceiptHeaderView window = this.createFiscalReceiptHeaderView.Invoke();
            window.Show();
        }
        #endregion ShowReceiptHeaderView

        #region EditVatRatesAction
        private void EditVatRatesAction()
        {
           FiscalPrinterChangeVatRatesView window = this.createfiscalPrinterChangeVatRatesView.Invoke();
           window.Show();
        }
        #endregion EditVatRatesAction

        #region CreateDailyReportAction
        private void CreateDailyReportAction()
        {
            // DailyReport runs only after the user answers Yes to the confirmation question; No
            // leaves the printer untouched.
            if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz sporządzić raport dobowy?", InteractionHelper.ConfirmationType.YesNo))
            {
                return;
            }

            CurrentEntity.DailyReport();
        }
        #endregion CreateDailyReportAction

        #region CreatePeriodicReportAction
        private void CreatePeriodicReportAction()
        {
            FiscalPrinterPeriodicReportView window = this.createFiscalPrinterPeriodicReportView.Invoke();
            window.Show();
        }
        #endregion CreatePeriodicReportAction
        #endregion private members
    }
}
