/*
 * Drives a documents summary screen: boolean flags choose one document type and subtype and the
 * kind of summary, GenerateSummaryCommand asks IDocumentService for figures and turns them into a
 * DataTable, and ExportTableToExcelCommand hands that table to ExportHelper. Contractor, sales and
 * per-period summaries all end by assigning a table to SummaryContent, which raises a change
 * notification for the bound view. The contractor and per-period paths also redraw the chart on
 * DisplayingWindow, which must therefore be a DocumentsSummaryView when they run. Export sends
 * whatever SummaryContent holds, which is null until a summary has been generated.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Documents;
using System.Windows.Input;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

#endregion

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class DocumentsSummaryViewModel : EntityViewModel<Document>
    {
        public const String SummariseMpInvoiceProperty = "SummariseMpInvoice";
        public const String SummaryContentProperty = "SummaryContent";
        public const String SummariseBillsProperty = "SummariseBills";
        public const String SummariseRrInvoiceProperty = "SummariseRrInvoice";
        public const String SummariseReceiptProperty = "SummariseReceipt";
        public const String SummariseProFormaInvoiceProperty = "SummariseProFormaInvoice";
        public const String SummariseProFormaBillProperty = "SummariseProFormaBill";
        public const String MonthlySummaryProperty = "MonthlySummary";
        public const String AnnuallySummaryProperty = "AnnuallySummary";
        public const String SummaryYearProperty = "SummaryYear";
        public const String ConstraintContractorProperty = "ConstraintContractor";
        public const String ContractorsSummaryProperty = "ContractorsSummary";
        public const String GroupByPricesProperty = "GroupByPrices";
        public const String SalesSummaryProperty = "SalesSummary";
        public const String SummariseVatInvoiceProperty = "SummariseVatInvoice";

        private int summaryYear;
        private bool annuallySummary;
        private bool monthlySummary;
        private bool summariseProFormaInvoice;
        private bool summariseProFormaBill;
        private bool summariseReceipt;
        private bool summariseMpInvoice;
        private bool summariseRrInvoice;
        private DataTable summaryContent;
        private IDocumentService documentService;
        private bool summariseVatInvoice;
        private bool summariseBills;
        private ExportHelper exportHelper;
        private bool contractorsSummary;
        /// <summary>
        /// Null means the per-period summary covers every contractor; any other value switches it
        /// to the contractor-specific service calls.
        /// </summary>
        private Contractor constraintContractor;
        private bool groupByPrices;
        private bool salesSummary;

        /// <summary>
        /// Defaults select bills, a monthly breakdown and the current year, so a summary can be
        /// generated without touching any option.
        /// </summary>
        public DocumentsSummaryViewModel(IDocumentService documentService, ExportHelper exportHelper)
        {
            this.documentService = documentService;
            this.exportHelper = exportHelper;

            SummariseBills = true;
            MonthlySummary = true;
            SummaryYear = DateTime.Now.Year;
        }


        public virtual ICommand GenerateSummaryCommand
        {
            get
            {
                return new ActionCommand(GenerateSummaryCommandAction);
            }
        }
    
        public virtual ICommand ExportTableToExcelCommand
        {
            get
            {
                return new ActionCommand(ExportTableToExcelCommandAction);
            }
        }

        private void ExportTableToExcelCommandAction()
        {
            // The label starts at the bills wording and each later matching flag overwrites it, so
            // with several flags set the last one checked wins: receipts first, then RR, MP and
            // VAT invoices. Only these four flags change the label.
            var summarizedDocumentType = "Rachunki";

            if (SummariseVatInvoice) summarizedDocumentType = "Faktury VAT";
            if (SummariseMpInvoice) summarizedDocumentType = "Faktury VAT MP";
            if (SummariseRrInvoice) summarizedDocumentType = "Faktury VAT RR";
            if (SummariseReceipt) summarizedDocumentType = "Paragony";
            // The label is appended to a fixed title prefix; the last argument is passed through
            // unchanged to ExportHelper.
            exportHelper.ExportDataTableToExcel(SummaryContent, "Podsumowanie dokumentów: " + summarizedDocumentType,
                                                "podsumowanie");
        }

        public virtual bool SummariseBills
        {
            get
            {
                return summariseBills;
            }
            set
            {
                // Returning early on an unchanged value avoids a redundant PropertyChanged; the
                // other setters in this class follow the same pattern.
                if (value == summariseBills)
                {
                    return;
                }
                summariseBills = value;

                RaisePropertyChanged(SummariseBillsProperty);
            }
        }

        public virtual bool SummariseVatInvoice
        {
            get
            {
                return summariseVatInvoice;
            }
            set
            {
                if (value == summariseVatInvoice)
                {
                    return;
                }
                summariseVatInvoice = value;

                RaisePropertyChanged(SummariseVatInvoiceProperty);
            }
        }

        public virtual DataTable SummaryContent
        {
            get
            {
                return summaryContent;
            }
            set
            {
                // Compared by reference: assigning the same DataTable instance again raises
                // nothing, so bindings refresh because the two builders in this class create a new
                // table on each run.
                if (ReferenceEquals(value, summaryContent))
                {
                    return;
                }
                summaryContent = value;

                RaisePropertyChanged(SummaryContentProperty);
            }
        }

        public virtual Contractor ConstraintContractor
        {
            get
            {
                return constraintContractor;
            }
            set
            {
                // Also compared by reference, so a different Contractor object that represents the
                // same contractor still counts as a change.
                if (ReferenceEquals(value, constraintContractor))
                {
                    return;
                }
                constraintContractor = value;

                RaisePropertyChanged(ConstraintContractorProperty);
            }
        }

        /// <summary>
        /// Read only by the sales summary, where it is passed straight to the service.
        /// </summary>
        public virtual bool GroupByPrices
        {
            get
            {
                return groupByPrices;
            }
            set
            {
                if (value == groupByPrices)
                {
                    return;
                }
                groupByPrices = value;

                RaisePropertyChanged(GroupByPricesProperty);
            }
        }

        /// <summary>
        /// Takes effect only when ContractorsSummary is false, since the contractor summary is
        /// checked first.
        /// </summary>
        public virtual bool SalesSummary
        {
            get
            {
                return salesSummary;
            }
            set
            {
                if (value == salesSummary)
                {
                    return;
                }
                salesSummary = value;

                RaisePropertyChanged(SalesSummaryProperty);
            }
        }


        /// <summary>
        /// Precedence is contractors summary, then sales summary, then the per-period document
        /// summary. The type and subtype are resolved up front even though the sales path ignores
        /// them.
        /// </summary>
        private void GenerateSummaryCommandAction()
        {
            var usedDocumentType = 0;
            var usedDocumentSubtype = 0;

            // Both start at 0; if no type flag is set, SetDocumentTypeUsed leaves them there and
            // 0, 0 is passed on to the service.
            usedDocumentType = SetDocumentTypeUsed(usedDocumentType, ref usedDocumentSubtype);

            if (ContractorsSummary)
            {
                CreateContractorsSummary(usedDocumentType, usedDocumentSubtype);
            }
            else
            {
                if (SalesSummary) CreateSaleSummary();
                else
                {
                    CreateDocumentsSummary(usedDocumentType, usedDocumentSubtype);                    
                }
            }
        }

        private void CreateSaleSummary()
        {
            // Uses only SummaryYear and GroupByPrices and shows the returned table as-is; the
            // chart is not touched here, so it keeps the series from the previous summary.
            var summaryTable = documentService.SummarizeSalesAnnually(SummaryYear, GroupByPrices);
            SummaryContent = summaryTable;
        }

        private void CreateDocumentsSummary(Int32 usedDocumentType, Int32 usedDocumentSubtype)
        {
           
            // Four service calls cover the combinations of contractor filter and MonthlySummary;
            // when MonthlySummary is false the annual variant runs.
            IList<List<Decimal>> summaryResultList;
            if (ConstraintContractor != null)
                summaryResultList = MonthlySummary
                                        ? documentService.ContractorMonthlySummary(ConstraintContractor, usedDocumentType,
                                                                                usedDocumentSubtype)
                                        : documentService.ContractorAnnualSummary(ConstraintContractor, usedDocumentType,
                                                                                usedDocumentSubtype);
            else
                summaryResultList = MonthlySummary
                                        ? documentService.MonthlyDocumentSummary(usedDocumentType, usedDocumentSubtype)
                                        : documentService.AnnuallyDocumentSummary(usedDocumentType, usedDocumentSubtype);

            var summaryTable = new DataTable("SummaryTable");
            // Columns are filled by position from each result row, so this order must match the
            // service output: year, month in monthly mode only, document count, total value,
            // amount to pay, amount paid. A row with more values than columns fails on the
            // out-of-range index.
            summaryTable.Columns.Add("Rok", typeof (Int32));
            if (MonthlySummary) summaryTable.Columns.Add("Miesiąc", typeof(Int32));
            summaryTable.Columns.Add("Ilość dokumentów", typeof (decimal));
            summaryTable.Columns.Add("Łączna wartość", typeof(decimal));
            summaryTable.Columns.Add("Do zapłaty", typeof(decimal));
            summaryTable.Columns.Add("Zapłacono", typeof(decimal));
            var pairsList = new List<KeyValuePair<String, decimal>>();
            foreach (List<decimal> summaryRow in summaryResultList)
            {
                DataRow summaryTableRow = summaryTable.NewRow();
                for (int i = 0; i < summaryRow.Count; i++)
                {
                    // The first two values go through an int cast that drops any fraction. In
                    // monthly mode those are year and month; in annual mode index 1 is the
                    // document count, which is truncated this way before landing in its decimal
                    // column.
                    if (i > 1)
                        summaryTableRow[i] = summaryRow[i];
                    else
                        summaryTableRow[i] = (int) summaryRow[i];
                }

                summaryTable.Rows.Add(summaryTableRow);
                // The chart key is built from the already converted cells: the year alone in
                // annual mode, or year and month joined by a dash in monthly mode, such as
                // "2000-4".
                var pairKeyString = summaryTableRow[0].ToString();
                // The plotted value is the total-value column, index 2 without a month column and
                // 3 with one. Example: monthly row 2000, 4, 7, 1500, ... plots 1500 under key
                // "2000-4".
                var pairValueIndex = 2;
                if( MonthlySummary) 
                {
                    pairKeyString += "-" + summaryTableRow[1];
                    pairValueIndex += 1;
                }

                
                // Reads the value from the raw service row, not the table row, so a row shorter
                // than the chosen index throws here after it has already been added to the table.
                pairsList.Add(new KeyValuePair<String, decimal>(pairKeyString,
                                                                summaryRow[pairValueIndex]));
            }
            ((DocumentsSummaryView)DisplayingWindow).LineChart.Series.Clear();
            ((DocumentsSummaryView)DisplayingWindow).LineChart.Series.Add(new LineSeries
                {
                    Title = "Łączna wartość",
                    DependentValuePath = "Value",
                    IndependentValuePath = "Key",
                    ItemsSource = pairsList
                });
            // Assigned after the chart's series have been cleared and replaced with the new
            // total-value line, so table and chart change together.
            SummaryContent = summaryTable;
        }

        private void CreateContractorsSummary(Int32 usedDocumentType, Int32 usedDocumentSubtype)
        {
            // Accepted years run from 1 to the current year; anything else shows a message and
            // returns before the service call, leaving the previous table and chart in place.
            if (SummaryYear > DateTime.Now.Year)
            {
                InteractionHelper.ShowInformationMessage("Rok nie może być większy niż obecny. Popraw wartość w polu rok podsumowania kontrahentów.");
                return;
            }
            if (SummaryYear <= 0)
            {
                InteractionHelper.ShowInformationMessage("Rok nie może być mniejszy niż 0. Popraw wartość w polu rok podsumowania kontrahentów.");
                return;
            }

            // Each result row is expected to hold the contractor name as a string at index 0 and
            // decimals after it; the casts below for the name and total value fail on other types.
            var summaryResultList = documentService.ContractorsAnnualSummary(SummaryYear, usedDocumentType, usedDocumentSubtype);

            var summaryTable = new DataTable("SummaryTable");
            summaryTable.Columns.Add("Nazwa kontrahenta", typeof(String));
            summaryTable.Columns.Add("Ilość dokumentów", typeof(decimal));
            summaryTable.Columns.Add("Łączna wartość", typeof(decimal));
            summaryTable.Columns.Add("Do zapłaty", typeof(decimal));
            summaryTable.Columns.Add("Zapłacono", typeof(decimal));
            // Counts processed rows so only the first 14 contractors in service order get their
            // own pie slice.
            var contractorsCount = 0;
            var pairsList = new List<KeyValuePair<String, decimal>>();
            decimal othersValue = 0;
            foreach (var summaryRow in summaryResultList)
            {
                DataRow summaryTableRow = summaryTable.NewRow();
                for (int i = 0; i < summaryRow.Count; i++)
                {
                    summaryTableRow[i] = summaryRow[i];
                }
                summaryTable.Rows.Add(summaryTableRow);
                if(contractorsCount < 14){
                    pairsList.Add(new KeyValuePair<String, decimal>((string)summaryRow[0],
                                                                    (decimal)summaryRow[2]));
                } else
                {
                    // Total values from the fifteenth row onward are summed into one remainder
                    // slice. Example: 20 rows give 14 named slices plus one slice holding the sum
                    // of the last 6 totals.
                    othersValue += (decimal)summaryRow[2];
                }
                contractorsCount++;
            }
            // The remainder slice is always added, with value 0 when there are 14 rows or fewer.
            pairsList.Add(new KeyValuePair<String, decimal>("Pozostali",
                                                                    othersValue));

            ((DocumentsSummaryView)DisplayingWindow).LineChart.Series.Clear();
            ((DocumentsSummaryView)DisplayingWindow).LineChart.Series.Add(new PieSeries
            {
                Title = "Łączna wartość",
                DependentValuePath = "Value",
                IndependentValuePath = "Key",
                ItemsSource = pairsList
            });
            // The pie series goes into the same chart control the per-period summary uses for its
            // line series, replacing whatever was there, before the table is assigned.
            SummaryContent = summaryTable;
        }

        /// <summary>
        /// Checks the flags in a fixed order and lets every matching one overwrite the previous
        /// choice, so with several set the last wins: receipt, then pro forma bill, pro forma
        /// invoice, RR, MP, VAT invoice and normal bill. Example: the constructor's default
        /// SummariseBills plus a selected SummariseVatInvoice gives Invoice with subtype Vat. The
        /// type is returned and the subtype comes back through the ref parameter; with no flag set
        /// both inputs come back unchanged.
        /// </summary>
        private int SetDocumentTypeUsed(int usedDocumentType, ref int usedDocumentSubtype)
        {
            if (SummariseBills)
            {
                usedDocumentType = (int)DocumentTypes.Bill;
                usedDocumentSubtype = (int) BillTypes.Normal;
            }

            if (SummariseVatInvoice)
            {
                usedDocumentType = (int)DocumentTypes.Invoice;
                usedDocumentSubtype = (int)InvoiceTypes.Vat;
            }

            if (SummariseMpInvoice)
            {
                usedDocumentType = (int)DocumentTypes.Invoice;
                usedDocumentSubtype = (int)InvoiceTypes.VatMp;
            }

            if (SummariseRrInvoice)
            {
                usedDocumentType = (int)DocumentTypes.Invoice;
                usedDocumentSubtype = (int)InvoiceTypes.RR;
            }

            if (SummariseProFormaInvoice)
            {
                usedDocumentType = (int)DocumentTypes.Invoice;
                usedDocumentSubtype = (int)InvoiceTypes.ProForma;
            }

            if (SummariseProFormaBill)
            {
                usedDocumentType = (int)DocumentTypes.Bill;
                usedDocumentSubtype = (int)BillTypes.ProForma;
            }

            if (SummariseReceipt)
            {
                usedDocumentType = (int)DocumentTypes.Receipt;
                usedDocumentSubtype = (int) ReceiptTypes.Normal;
            }
            return usedDocumentType;
        }

        public virtual bool SummariseRrInvoice
        {
            get
            {
                return summariseRrInvoice;
            }
            set
            {
                if (value == summariseRrInvoice)
                {
                    return;
                }
                summariseRrInvoice = value;

                RaisePropertyChanged(SummariseRrInvoiceProperty);
            }
        }

        public virtual bool SummariseMpInvoice
        {
            get
            {
                return summariseMpInvoice;
            }
            set
            {
                if (value == summariseMpInvoice)
                {
                    return;
                }
                summariseMpInvoice = value;

                RaisePropertyChanged(SummariseMpInvoiceProperty);
            }
        }

        public virtual bool SummariseReceipt
        {
            get
            {
                return summariseReceipt;
            }
            set
            {
                if (value == summariseReceipt)
                {
                    return;
                }
                summariseReceipt = value;

                RaisePropertyChanged(SummariseReceiptProperty);
            }
        }

        public virtual bool ContractorsSummary
        {
            get
            {
                return contractorsSummary;
            }
            set
            {
                if (value == contractorsSummary)
                {
                    return;
                }
                contractorsSummary = value;

                RaisePropertyChanged(ContractorsSummaryProperty);
            }
        }

        /// <summary>
        /// Read from ApplicationContext on every get and raises no change notification of its own.
        /// </summary>
        public bool PlusModulePresent
        {
            get { return ApplicationContext.PlusModuleLoaded; }
        }

        public virtual bool SummariseProFormaInvoice
        {
            get
            {
                return summariseProFormaInvoice;
            }
            set
            {
                if (value == summariseProFormaInvoice)
                {
                    return;
                }
                summariseProFormaInvoice = value;

                RaisePropertyChanged(SummariseProFormaInvoiceProperty);
            }
        }

        public virtual bool SummariseProFormaBill
        {
            get
            {
                return summariseProFormaBill;
            }
            set
            {
                if (value == summariseProFormaBill)
                {
                    return;
                }
                summariseProFormaBill = value;

                RaisePropertyChanged(SummariseProFormaBillProperty);
            }
        }

        public virtual bool MonthlySummary
        {
            get
            {
                return monthlySummary;
            }
            set
            {
                if (value == monthlySummary)
                {
                    return;
                }
                monthlySummary = value;

                RaisePropertyChanged(MonthlySummaryProperty);
            }
        }

        public virtual bool AnnuallySummary
        {
            get
            {
                return annuallySummary;
            }
            set
            {
                if (value == annuallySummary)
                {
                    return;
                }
                annuallySummary = value;

                RaisePropertyChanged(AnnuallySummaryProperty);
            }
        }

        /// <summary>
        /// Used by the contractor and sales summaries; the per-period document summary does not
        /// pass it to the service.
        /// </summary>
        public virtual int SummaryYear
        {
            get
            {
                return summaryYear;
            }
            set
            {
                if (value == summaryYear)
                {
                    return;
                }
                summaryYear = value;

                RaisePropertyChanged(SummaryYearProperty);
            }
        }
    }
}
