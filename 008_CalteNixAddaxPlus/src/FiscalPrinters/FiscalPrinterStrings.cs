/*
 * Looks up the fiscal printer module's localized UI strings from an embedded resource set. A
 * single ResourceManager is created lazily on first use, guarded by a lock object that is itself
 * created lazily. Each string property reads its key from the nested ResourceNames constants,
 * using the culture held in Culture. The lookup is repeated on every read.
 */
namespace CalteNix.Addax.Plus.FiscalPrinters
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class FiscalPrinterStrings
    {
        /// <summary>
        /// Null until the first ResourceManager read, then reused for every lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;
        /// <summary>
        /// Lock object for creating the ResourceManager; created on demand by InternalSyncObject.
        /// </summary>
        private static global::System.Object _internalSyncObject;
        /// <summary>
        /// Null unless Culture is set; a null culture makes ResourceManager.GetString use the
        /// current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo _resourceCulture;
        public FiscalPrinterStrings()
            : base()
        {
        }
        public static global::System.Object InternalSyncObject
        {
            get
            {
                if ((_internalSyncObject == null))
                {
                    // CompareExchange stores the new object only if the field is still null.
                    // Threads racing here therefore all return the same instance, and any extra
                    // object is discarded.
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new global::System.Object(), null);
                }
                return _internalSyncObject;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Unlocked check so that reads after the first one skip the lock.
                if ((_resourceManager == null))
                {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try
                    {
                        // Checked again inside the lock because another thread may have created
                        // the manager while this one waited.
                        if ((_resourceManager == null))
                        {
                            // The base name must match the embedded resource's full name in this
                            // assembly. Otherwise the first GetString call throws
                            // MissingManifestResourceException.
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Plus.FiscalPrinters.FiscalPrinterStrings", typeof(FiscalPrinterStrings).Assembly));
                        }
                    }
                    finally
                    {
                        // Runs in finally so the lock is released even if constructing the manager
                        // throws.
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }
        /// <summary>
        /// Shared by every property and by MissingVatRateOnPrinterFormat. Setting it changes the
        /// language of all later lookups.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return _resourceCulture;
            }
            set
            {
                _resourceCulture = value;
            }
        }
        public static string Connected
        {
            get
            {
                // A key absent from the resources makes GetString return null rather than throw.
                return ResourceManager.GetString(ResourceNames.Connected, _resourceCulture);
            }
        }
        public static string CreateDailyReport
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.CreateDailyReport, _resourceCulture);
            }
        }
        public static string CreatePeriodicReport
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.CreatePeriodicReport, _resourceCulture);
            }
        }
        public static string EditVatRates
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.EditVatRates, _resourceCulture);
            }
        }
        public static string ErrorDescription
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.ErrorDescription, _resourceCulture);
            }
        }
        public static string FiscalPrinterHandle
        {
            get
            {
                // FiscalPrinterMenu reads this key through ResourceManager directly with
                // ApplicationContext.CurrentCulture, so Culture does not change the menu header.
                return ResourceManager.GetString(ResourceNames.FiscalPrinterHandle, _resourceCulture);
            }
        }
        public static string FiscalPrinterState
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.FiscalPrinterState, _resourceCulture);
            }
        }
        public static string InTransactionMode
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.InTransactionMode, _resourceCulture);
            }
        }
        public static string LastCommandSuccess
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.LastCommandSuccess, _resourceCulture);
            }
        }
        public static string LastTransactionSuccess
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.LastTransactionSuccess, _resourceCulture);
            }
        }
        public static string MissingVatRateOnPrinter
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.MissingVatRateOnPrinter, _resourceCulture);
            }
        }
        public static string PrinterConnected
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.PrinterConnected, _resourceCulture);
            }
        }
        public static string ReceiptHeader
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.ReceiptHeader, _resourceCulture);
            }
        }
        public static string TotalizersState
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.TotalizersState, _resourceCulture);
            }
        }
        public static string VatRatesAvailable
        {
            get
            {
                return ResourceManager.GetString(ResourceNames.VatRatesAvailable, _resourceCulture);
            }
        }
        public static string MissingVatRateOnPrinterFormat(object arg0)
        {
            // Fills placeholder {0} of the MissingVatRateOnPrinter text with arg0, formatted with
            // _resourceCulture or the current culture when that is null. If the resource is
            // missing, the format string is null and string.Format throws ArgumentNullException.
            return string.Format(_resourceCulture, MissingVatRateOnPrinter, arg0);
        }
        /// <summary>
        /// Key names used by the properties above; each value must equal a key in the resource set
        /// exactly.
        /// </summary>
        public class ResourceNames
        {
            public const string Connected = "Connected";
            public const string CreateDailyReport = "CreateDailyReport";
            public const string CreatePeriodicReport = "CreatePeriodicReport";
            public const string EditVatRates = "EditVatRates";
            public const string ErrorDescription = "ErrorDescription";
            public const string FiscalPrinterHandle = "FiscalPrinterHandle";
            public const string FiscalPrinterState = "FiscalPrinterState";
            public const string InTransactionMode = "InTransactionMode";
            public const string LastCommandSuccess = "LastCommandSuccess";
            public const string LastTransactionSuccess = "LastTransactionSuccess";
            public const string MissingVatRateOnPrinter = "MissingVatRateOnPrinter";
            public const string PrinterConnected = "PrinterConnected";
            public const string ReceiptHeader = "ReceiptHeader";
            public const string TotalizersState = "TotalizersState";
            public const string VatRatesAvailable = "VatRatesAvailable";
            /// <summary>
            /// Only constants live here, so instances carry no state.
            /// </summary>
            public ResourceNames()
                : base()
            {
            }
        }
    }
}
