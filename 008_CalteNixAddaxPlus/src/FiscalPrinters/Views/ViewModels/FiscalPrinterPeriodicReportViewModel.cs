/*
 * Collects a date range and a report type for a periodic fiscal report, then runs that report on
 * the printer after confirmation. The constructor connects through PosnetFiscalPrinterOperations
 * and presets the range to the whole previous calendar month and the type to FullReport. The bound
 * properties can then change those values, and SaveCommandAction passes all three to
 * PeriodicReport.
 */
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Controls;
using System;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.FiscalPrinters.Posnet;
using System.Windows;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels
{
    public class FiscalPrinterPeriodicReportViewModel: EntityViewModel<FiscalPrinter>
    {
        #region construction
        public FiscalPrinterPeriodicReportViewModel(IReceiptService receiptService)
        {
            CurrentEntity = PosnetFiscalPrinterOperations.ConnectToPrinter(receiptService);

            // Date strips the time. Worked case, run on the 15th of a month whose previous month
            // has 30 days: AddMonths(-1) gives the 15th of the previous month, and subtracting Day
            // - 1 = 14 days gives its 1st. EndDate then adds 30 - 1 = 29 days to reach the 30th.
            // AddMonths clamps a day that does not exist, so running on the 31st still lands
            // inside the previous month.
            BeginDate = DateTime.Now.AddMonths(-1).Date;
            BeginDate = BeginDate.AddDays(-(BeginDate.Day - 1));
            EndDate = BeginDate.AddDays(DateTime.DaysInMonth(BeginDate.Year, BeginDate.Month) - 1);

            ChosenReportType = ReportTypes.FullReport;
        }
        #endregion construction

        #region public members
        #region properties

        #region BeginDate
        private DateTime beginDate;
        public const string BeginDateProperty = "BeginDate";
        public virtual DateTime BeginDate
        {
            get { return this.beginDate; }
            set
            {
                if (value == this.beginDate)
                {
                    return;
                }
                this.beginDate = value;
                this.RaisePropertyChanged(FiscalPrinterPeriodicReportViewModel.BeginDateProperty);
            }
        }
        #endregion BeginDate

        #region EndDate
        private DateTime endDate;
        public const string EndDateProperty = "EndDate";
        public virtual DateTime EndDate
        {
            get { return this.endDate; }
            set
            {
                if (value == this.endDate)
                {
                    return;
                }
                this.endDate = value;
                this.RaisePropertyChanged(FiscalPrinterPeriodicReportViewModel.EndDateProperty);
            }
        }
        #endregion EndDate

        #region ChosenReportType
        private ReportTypes chosenReportType;
        public const string ChosenReportTypeProperty = "ChosenReportType";
        public virtual ReportTypes ChosenReportType
        {
            get { return this.chosenReportType; }
            set
            {
                if (value == this.chosenReportType)
                {
                    return;
                }

                this.chosenReportType = value;
                this.RaisePropertyChanged(FiscalPrinterPeriodicReportViewModel.ChosenReportTypeProperty);
            }
        }
        #endregion ChosenReportType

        #region ReportTypesItems
        /// <summary>
        /// Each read builds a new LocalizedEnumSource from the LanguageManager stored in the
        /// application resources; the as cast yields null when that resource is missing or of
        /// another type.
        /// </summary>
        public LocalizedEnumSource<ReportTypes> ReportTypesItems
        {
            get
            {
                return new LocalizedEnumSource<ReportTypes>(((Application.Current.Resources["LanguageManager"] as CalteNix.Addax.Tools.LanguageManager)), false);
            }
        }
        #endregion ReportTypesItems

        #endregion properties

        #region SaveCommandAction
        /// <summary>
        /// Returns false without calling the printer when the user answers No, and true once
        /// PeriodicReport has been called with the current range and type.
        /// </summary>
        public override bool SaveCommandAction()
        {
            if(!InteractionHelper.ShowConfirmationQuestion("Czy na pewno wykonać raport według podanych parametrów?", InteractionHelper.ConfirmationType.YesNo))
            {
                return false;
            }

            CurrentEntity.PeriodicReport(BeginDate, EndDate, ChosenReportType);

            return true;
        }
        #endregion SaveCommandAction
        #endregion public members
    }
}
