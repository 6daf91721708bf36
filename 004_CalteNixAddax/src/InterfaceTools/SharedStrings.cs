using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace CalteNix.Addax.InterfaceTools
{
    [GeneratedCode("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "3.0.0.0")]
    [DebuggerNonUserCode]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class SharedStrings
    {
        private static ResourceManager _resourceManager;
        private static object _internalSyncObject;
        private static CultureInfo _resourceCulture;

        public SharedStrings() { }

        public static object InternalSyncObject
        {
            get
            {
                if (_internalSyncObject == null)
                    Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                return _internalSyncObject;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    Monitor.Enter(InternalSyncObject);
                    try
                    {
                        if (_resourceManager == null)
                        {
                            Interlocked.Exchange(ref _resourceManager,
                                new ResourceManager("CalteNix.Addax.InterfaceTools.SharedStrings", typeof(SharedStrings).Assembly));
                        }
                    }
                    finally
                    {
                        Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return _resourceCulture; }
            set { _resourceCulture = value; }
        }

        private static string Get(string name)
        {
            return ResourceManager.GetString(name, _resourceCulture);
        }

        public static string AddContractorRemarks { get { return Get(ResourceNames.AddContractorRemarks); } }
        public static string AddContractorTelephone { get { return Get(ResourceNames.AddContractorTelephone); } }
        public static string AddProductCode { get { return Get(ResourceNames.AddProductCode); } }
        public static string AddProductContainer { get { return Get(ResourceNames.AddProductContainer); } }
        public static string AddProductSize { get { return Get(ResourceNames.AddProductSize); } }
        public static string AddQuantitySummary { get { return Get(ResourceNames.AddQuantitySummary); } }
        public static string Back { get { return Get(ResourceNames.Back); } }
        public static string BackupInLocalOnlyWarning { get { return Get(ResourceNames.BackupInLocalOnlyWarning); } }
        public static string Boolean_No { get { return Get(ResourceNames.Boolean_No); } }
        public static string Boolean_Yes { get { return Get(ResourceNames.Boolean_Yes); } }
        public static string Cancel { get { return Get(ResourceNames.Cancel); } }
        public static string CancelConfirmation { get { return Get(ResourceNames.CancelConfirmation); } }
        public static string Cancelled { get { return Get(ResourceNames.Cancelled); } }
        public static string Close { get { return Get(ResourceNames.Close); } }
        public static string Confirmation { get { return Get(ResourceNames.Confirmation); } }
        public static string Continue { get { return Get(ResourceNames.Continue); } }
        public static string Contractor_ContactData { get { return Get(ResourceNames.Contractor_ContactData); } }
        public static string ContractorSummary { get { return Get(ResourceNames.ContractorSummary); } }
        public static string CreationDate { get { return Get(ResourceNames.CreationDate); } }
        public static string Delete { get { return Get(ResourceNames.Delete); } }
        public static string DeleteConfirmation { get { return Get(ResourceNames.DeleteConfirmation); } }
        public static string Deleted { get { return Get(ResourceNames.Deleted); } }
        public static string DeleteRow { get { return Get(ResourceNames.DeleteRow); } }
        public static string Description { get { return Get(ResourceNames.Description); } }
        public static string Done { get { return Get(ResourceNames.Done); } }
        public static string Export { get { return Get(ResourceNames.Export); } }
        public static string ExportDocumentToExcel { get { return Get(ResourceNames.ExportDocumentToExcel); } }
        public static string ExportToExcel { get { return Get(ResourceNames.ExportToExcel); } }
        public static string From { get { return Get(ResourceNames.From); } }
        public static string IgnoreRow { get { return Get(ResourceNames.IgnoreRow); } }
        public static string Load { get { return Get(ResourceNames.Load); } }
        public static string LpText { get { return Get(ResourceNames.LpText); } }
        public static string Next { get { return Get(ResourceNames.Next); } }
        public static string No { get { return Get(ResourceNames.No); } }
        public static string Number { get { return Get(ResourceNames.Number); } }
        public static string NumberOfCopies { get { return Get(ResourceNames.NumberOfCopies); } }
        public static string OrderPositions { get { return Get(ResourceNames.OrderPositions); } }
        public static string Pkwiu { get { return Get(ResourceNames.Pkwiu); } }
        public static string Print { get { return Get(ResourceNames.Print); } }
        public static string PrintContent { get { return Get(ResourceNames.PrintContent); } }
        public static string PrintEuroValue { get { return Get(ResourceNames.PrintEuroValue); } }
        public static string PrintPreview { get { return Get(ResourceNames.PrintPreview); } }
        public static string PurchasePrice { get { return Get(ResourceNames.PurchasePrice); } }
        public static string PurchaseValue { get { return Get(ResourceNames.PurchaseValue); } }
        public static string Save { get { return Get(ResourceNames.Save); } }
        public static string SaveAndPrint { get { return Get(ResourceNames.SaveAndPrint); } }
        public static string SaveAsPdf { get { return Get(ResourceNames.SaveAsPdf); } }
        public static string SaveConfiguration { get { return Get(ResourceNames.SaveConfiguration); } }
        public static string SaveConfirmation { get { return Get(ResourceNames.SaveConfirmation); } }
        public static string Saved { get { return Get(ResourceNames.Saved); } }
        public static string SavePrintConfirmation { get { return Get(ResourceNames.SavePrintConfirmation); } }
        public static string Search { get { return Get(ResourceNames.Search); } }
        public static string Select { get { return Get(ResourceNames.Select); } }
        public static string SelectAll { get { return Get(ResourceNames.SelectAll); } }
        public static string SerialAndSourceCountry { get { return Get(ResourceNames.SerialAndSourceCountry); } }
        public static string StockModificationShort { get { return Get(ResourceNames.StockModificationShort); } }
        public static string Till { get { return Get(ResourceNames.Till); } }
        public static string Yes { get { return Get(ResourceNames.Yes); } }

        public class ResourceNames
        {
            public const string AddContractorRemarks = "AddContractorRemarks";
            public const string AddContractorTelephone = "AddContractorTelephone";
            public const string AddProductCode = "AddProductCode";
            public const string AddProductContainer = "AddProductContainer";
            public const string AddProductSize = "AddProductSize";
            public const string AddQuantitySummary = "AddQuantitySummary";
            public const string Back = "Back";
            public const string BackupInLocalOnlyWarning = "BackupInLocalOnlyWarning";
            public const string Boolean_No = "Boolean_No";
            public const string Boolean_Yes = "Boolean_Yes";
            public const string Cancel = "Cancel";
            public const string CancelConfirmation = "CancelConfirmation";
            public const string Cancelled = "Cancelled";
            public const string Close = "Close";
            public const string Confirmation = "Confirmation";
            public const string Continue = "Continue";
            public const string Contractor_ContactData = "Contractor_ContactData";
            public const string ContractorSummary = "ContractorSummary";
            public const string CreationDate = "CreationDate";
            public const string Delete = "Delete";
            public const string DeleteConfirmation = "DeleteConfirmation";
            public const string Deleted = "Deleted";
            public const string DeleteRow = "DeleteRow";
            public const string Description = "Description";
            public const string Done = "Done";
            public const string Export = "Export";
            public const string ExportDocumentToExcel = "ExportDocumentToExcel";
            public const string ExportToExcel = "ExportToExcel";
            public const string From = "From";
            public const string IgnoreRow = "IgnoreRow";
            public const string Load = "Load";
            public const string LpText = "LpText";
            public const string Next = "Next";
            public const string No = "No";
            public const string Number = "Number";
            public const string NumberOfCopies = "NumberOfCopies";
            public const string OrderPositions = "OrderPositions";
            public const string Pkwiu = "Pkwiu";
            public const string Print = "Print";
            public const string PrintContent = "PrintContent";
            public const string PrintEuroValue = "PrintEuroValue";
            public const string PrintPreview = "PrintPreview";
            public const string PurchasePrice = "PurchasePrice";
            public const string PurchaseValue = "PurchaseValue";
            public const string Save = "Save";
            public const string SaveAndPrint = "SaveAndPrint";
            public const string SaveAsPdf = "SaveAsPdf";
            public const string SaveConfiguration = "SaveConfiguration";
            public const string SaveConfirmation = "SaveConfirmation";
            public const string Saved = "Saved";
            public const string SavePrintConfirmation = "SavePrintConfirmation";
            public const string Search = "Search";
            public const string Select = "Select";
            public const string SelectAll = "SelectAll";
            public const string SerialAndSourceCountry = "SerialAndSourceCountry";
            public const string StockModificationShort = "StockModificationShort";
            public const string Till = "Till";
            public const string Yes = "Yes";

            public ResourceNames() { }
        }
    }
}
