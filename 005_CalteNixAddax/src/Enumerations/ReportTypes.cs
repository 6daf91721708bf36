/*
 * Report kinds with localized descriptions. FullReport and SalesReport take 0 and 1 implicitly.
 */
namespace CalteNix.Addax.Enumerations
{
    public enum ReportTypes
    {
        [LocalizedDescription(typeof(EnumerationStrings), "ReportTypes_FullReport")]
        FullReport,
        [LocalizedDescription(typeof(EnumerationStrings), "ReportTypes_SalesReport")]
        SalesReport,
        /// <summary>
        /// Set to 6 explicitly, so 2 to 5 have no name here, and MonthlySalesReport is fixed at 7.
        /// </summary>
        [LocalizedDescription(typeof(EnumerationStrings), "ReportTypes_MonthlyReport")]
        MonthlyReport = 6,
        [LocalizedDescription(typeof(EnumerationStrings), "ReportTypes_MonthlySalesReport")]
        MonthlySalesReport = 7
    }
}
