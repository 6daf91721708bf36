/*
 * Serves the localized texts that enum members name through LocalizedDescription, each read by key
 * from the CalteNix.Addax.Enumerations.EnumerationStrings resources embedded in this assembly.
 * Every string property goes through one lazily created ResourceManager and passes the class-wide
 * Culture, so setting Culture once changes every later lookup. The manager is built on first use
 * under a lock on a lazily created sync object, so threads that make their first lookups at the
 * same time still share one instance. The nested ResourceNames repeats the same keys as constants,
 * which can be used where a compile-time value is needed.
 */
namespace CalteNix.Addax.Enumerations {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public class EnumerationStrings {
        
        /// <summary>
        /// This stays null until the first string lookup and is then set once by the
        /// ResourceManager getter.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;
        
        /// <summary>
        /// This is the lock object that guards creation of _resourceManager. InternalSyncObject
        /// creates it on demand, not when the class loads.
        /// </summary>
        private static object _internalSyncObject;
        
        /// <summary>
        /// The default is null, which ResourceManager.GetString treats as the calling thread's
        /// CurrentUICulture; every property passes this field to GetString as it is.
        /// </summary>
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        /// <summary>
        /// An instance holds no state of its own, because every member that reads resources is
        /// static.
        /// </summary>
        public EnumerationStrings() {
        }
        
        /// <summary>
        /// Gives every caller the same lock object, even when several threads ask for it at the
        /// same time.
        /// </summary>
        public static object InternalSyncObject {
            get {
                // Two threads can both see null here; CompareExchange stores a new object only
                // while the field is still null, so one object wins and the other is dropped.
                if ((_internalSyncObject == null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                // The field is read again after the exchange, so a thread that lost the race
                // returns the winning object, not its own.
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            // This is double-checked creation: a quick test without the lock, then a second test
            // inside it.
            get {
                // Once the manager exists, this test fails and the getter returns without taking
                // the lock.
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        // Another thread may have created the manager while this one waited in
                        // Monitor.Enter, so the field is tested again before a second manager is
                        // built.
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            // The base name must match the embedded resource's full name. The
                            // constructor does not check it; a mismatch shows up later as
                            // MissingManifestResourceException from GetString.
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Enumerations.EnumerationStrings", typeof(EnumerationStrings).Assembly));
                        }
                    }
                    finally {
                        // Exit runs in finally, so an exception from the ResourceManager
                        // constructor cannot leave the lock held.
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                // The same instance is returned to every caller for the rest of the process.
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            // The field is static, so a new value applies to all later lookups on every thread;
            // setting it back to null restores lookup by each thread's CurrentUICulture.
            set {
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        /// This key is the one CodeUsedInFilling.AllOfferCode names in its LocalizedDescription.
        /// The attribute passes the key as a string literal, so a renamed resource is not caught
        /// when building, and GetString then returns null for it.
        /// </summary>
        public static string CodeUsedInFilling_AllOfferCode {
            get {
                return ResourceManager.GetString("CodeUsedInFilling_AllOfferCode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The properties are sorted alphabetically by key, not in enum order, so NoCodeOnList
        /// comes before OfferCode although it is the enum's last member.
        /// </summary>
        public static string CodeUsedInFilling_NoCodeOnList {
            get {
                return ResourceManager.GetString("CodeUsedInFilling_NoCodeOnList", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the text of CodeUsedInFilling.OfferCode.
        /// </summary>
        public static string CodeUsedInFilling_OfferCode {
            get {
                return ResourceManager.GetString("CodeUsedInFilling_OfferCode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the text of CodeUsedInFilling.ProductCode, the last key of that group.
        /// </summary>
        public static string CodeUsedInFilling_ProductCode {
            get {
                return ResourceManager.GetString("CodeUsedInFilling_ProductCode", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ContractorTypes_ keys back the seven ContractorTypes members, one key each; this one
        /// serves All.
        /// </summary>
        public static string ContractorTypes_All {
            get {
                return ResourceManager.GetString("ContractorTypes_All", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Each key copies its enum member's name exactly, Archiwalny included, after the
        /// ContractorTypes_ prefix.
        /// </summary>
        public static string ContractorTypes_Archiwalny {
            get {
                return ResourceManager.GetString("ContractorTypes_Archiwalny", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the text of ContractorTypes.Historyczny.
        /// </summary>
        public static string ContractorTypes_Historyczny {
            get {
                return ResourceManager.GetString("ContractorTypes_Historyczny", _resourceCulture);
            }
        }
        
        /// <summary>
        /// If the chosen culture has no translation of a key, ResourceManager falls back to the
        /// neutral resources, as it does for every property here.
        /// </summary>
        public static string ContractorTypes_Klient {
            get {
                return ResourceManager.GetString("ContractorTypes_Klient", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the text of ContractorTypes.Manager.
        /// </summary>
        public static string ContractorTypes_Manager {
            get {
                return ResourceManager.GetString("ContractorTypes_Manager", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the text of ContractorTypes.Polfabrykat.
        /// </summary>
        public static string ContractorTypes_Polfabrykat {
            get {
                return ResourceManager.GetString("ContractorTypes_Polfabrykat", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the text of ContractorTypes.Znacznik, the last key of that group in alphabetical
        /// order.
        /// </summary>
        public static string ContractorTypes_Znacznik {
            get {
                return ResourceManager.GetString("ContractorTypes_Znacznik", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The MeasureUnitTypes keys follow the same pattern as the groups above: the type name, an
        /// underscore, then the member name.
        /// </summary>
        public static string MeasureUnitTypes_Ml {
            get {
                return ResourceManager.GetString("MeasureUnitTypes_Ml", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the second of the two MeasureUnitTypes keys.
        /// </summary>
        public static string MeasureUnitTypes_Piece {
            get {
                return ResourceManager.GetString("MeasureUnitTypes_Piece", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The OfferActiveTypes group has four keys: Active, Deleted, Inactive and Unknown, listed
        /// alphabetically.
        /// </summary>
        public static string OfferActiveTypes_Active {
            get {
                return ResourceManager.GetString("OfferActiveTypes_Active", _resourceCulture);
            }
        }
        
        public static string OfferActiveTypes_Deleted {
            get {
                return ResourceManager.GetString("OfferActiveTypes_Deleted", _resourceCulture);
            }
        }
        
        public static string OfferActiveTypes_Inactive {
            get {
                return ResourceManager.GetString("OfferActiveTypes_Inactive", _resourceCulture);
            }
        }
        
        public static string OfferActiveTypes_Unknown {
            get {
                return ResourceManager.GetString("OfferActiveTypes_Unknown", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The OfferTypeUsedInFilling group has seven keys, one for All and six for the status
        /// combinations built from Off, On and Onto.
        /// </summary>
        public static string OfferTypeUsedInFilling_OfferItemsAll {
            get {
                return ResourceManager.GetString("OfferTypeUsedInFilling_OfferItemsAll", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A status combination with a single status has its own key, separate from any key that
        /// combines it with another status.
        /// </summary>
        public static string OfferTypeUsedInFilling_OfferItemsWithStatusOff {
            get {
                return ResourceManager.GetString("OfferTypeUsedInFilling_OfferItemsWithStatusOff", _resourceCulture);
            }
        }
        
        public static string OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOn {
            get {
                return ResourceManager.GetString("OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOn", _resourceCulture);
            }
        }
        
        /// <summary>
        /// OffAndOnto is a separate key from OffAndOn, so every combination needs its own entry in
        /// the resources.
        /// </summary>
        public static string OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOnto {
            get {
                return ResourceManager.GetString("OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOnto", _resourceCulture);
            }
        }
        
        public static string OfferTypeUsedInFilling_OfferItemsWithStatusOn {
            get {
                return ResourceManager.GetString("OfferTypeUsedInFilling_OfferItemsWithStatusOn", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the key for the On and Onto combination.
        /// </summary>
        public static string OfferTypeUsedInFilling_OfferItemsWithStatusOnAndOnto {
            get {
                return ResourceManager.GetString("OfferTypeUsedInFilling_OfferItemsWithStatusOnAndOnto", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last key of the OfferTypeUsedInFilling group, Onto on its own.
        /// </summary>
        public static string OfferTypeUsedInFilling_OfferItemsWithStatusOnto {
            get {
                return ResourceManager.GetString("OfferTypeUsedInFilling_OfferItemsWithStatusOnto", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The PaymentTypes group has ten keys, from Bon to PrePaid, in alphabetical order.
        /// </summary>
        public static string PaymentTypes_Bon {
            get {
                return ResourceManager.GetString("PaymentTypes_Bon", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_Card {
            get {
                return ResourceManager.GetString("PaymentTypes_Card", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_Cash {
            get {
                return ResourceManager.GetString("PaymentTypes_Cash", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_CasualSell {
            get {
                return ResourceManager.GetString("PaymentTypes_CasualSell", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_Internal {
            get {
                return ResourceManager.GetString("PaymentTypes_Internal", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the key for LeftToPay.
        /// </summary>
        public static string PaymentTypes_LeftToPay {
            get {
                return ResourceManager.GetString("PaymentTypes_LeftToPay", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_MoneyTransfer {
            get {
                return ResourceManager.GetString("PaymentTypes_MoneyTransfer", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this returns null if the key is absent from both the chosen
        /// culture and the neutral resources.
        /// </summary>
        public static string PaymentTypes_None {
            get {
                return ResourceManager.GetString("PaymentTypes_None", _resourceCulture);
            }
        }
        
        public static string PaymentTypes_Other {
            get {
                return ResourceManager.GetString("PaymentTypes_Other", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last key of the PaymentTypes group.
        /// </summary>
        public static string PaymentTypes_PrePaid {
            get {
                return ResourceManager.GetString("PaymentTypes_PrePaid", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ReportTypes group has four keys: FullReport, MonthlyReport, MonthlySalesReport and
        /// SalesReport.
        /// </summary>
        public static string ReportTypes_FullReport {
            get {
                return ResourceManager.GetString("ReportTypes_FullReport", _resourceCulture);
            }
        }
        
        public static string ReportTypes_MonthlyReport {
            get {
                return ResourceManager.GetString("ReportTypes_MonthlyReport", _resourceCulture);
            }
        }
        
        public static string ReportTypes_MonthlySalesReport {
            get {
                return ResourceManager.GetString("ReportTypes_MonthlySalesReport", _resourceCulture);
            }
        }
        
        public static string ReportTypes_SalesReport {
            get {
                return ResourceManager.GetString("ReportTypes_SalesReport", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The ResetType keys use the singular prefix ResetType_, not a plural one, so lookups must
        /// spell it that way; there are three keys: Annually, Monthly and Never.
        /// </summary>
        public static string ResetType_Annually {
            get {
                return ResourceManager.GetString("ResetType_Annually", _resourceCulture);
            }
        }
        
        public static string ResetType_Monthly {
            get {
                return ResourceManager.GetString("ResetType_Monthly", _resourceCulture);
            }
        }
        
        public static string ResetType_Never {
            get {
                return ResourceManager.GetString("ResetType_Never", _resourceCulture);
            }
        }
        
        /// <summary>
        /// The VatRateTypes group has six keys. This class keeps no copy of any text; each access
        /// calls GetString again, which reads from the manager's cached resource set.
        /// </summary>
        public static string VatRateTypes_Var0Perc {
            get {
                return ResourceManager.GetString("VatRateTypes_Var0Perc", _resourceCulture);
            }
        }
        
        public static string VatRateTypes_Vat23Perc {
            get {
                return ResourceManager.GetString("VatRateTypes_Vat23Perc", _resourceCulture);
            }
        }
        
        public static string VatRateTypes_Vat5Perc {
            get {
                return ResourceManager.GetString("VatRateTypes_Vat5Perc", _resourceCulture);
            }
        }
        
        public static string VatRateTypes_Vat7Perc {
            get {
                return ResourceManager.GetString("VatRateTypes_Vat7Perc", _resourceCulture);
            }
        }
        
        public static string VatRateTypes_Vat8Perc {
            get {
                return ResourceManager.GetString("VatRateTypes_Vat8Perc", _resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last resource property, VatFree.
        /// </summary>
        public static string VatRateTypes_VatFree {
            get {
                return ResourceManager.GetString("VatRateTypes_VatFree", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Every constant's value is exactly its own name, so a key can be named where a
        /// compile-time constant is required, such as an attribute argument.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public class ResourceNames {
            /// <summary>
            /// The constants follow the same alphabetical order as the properties above; a new
            /// resource needs both a property and a constant to stay in step.
            /// </summary>
            public const string CodeUsedInFilling_AllOfferCode = "CodeUsedInFilling_AllOfferCode";
            public const string CodeUsedInFilling_NoCodeOnList = "CodeUsedInFilling_NoCodeOnList";
            public const string CodeUsedInFilling_OfferCode = "CodeUsedInFilling_OfferCode";
            public const string CodeUsedInFilling_ProductCode = "CodeUsedInFilling_ProductCode";
            public const string ContractorTypes_All = "ContractorTypes_All";
            public const string ContractorTypes_Archiwalny = "ContractorTypes_Archiwalny";
            public const string ContractorTypes_Historyczny = "ContractorTypes_Historyczny";
            public const string ContractorTypes_Klient = "ContractorTypes_Klient";
            public const string ContractorTypes_Manager = "ContractorTypes_Manager";
            public const string ContractorTypes_Polfabrykat = "ContractorTypes_Polfabrykat";
            public const string ContractorTypes_Znacznik = "ContractorTypes_Znacznik";
            public const string MeasureUnitTypes_Ml = "MeasureUnitTypes_Ml";
            public const string MeasureUnitTypes_Piece = "MeasureUnitTypes_Piece";
            public const string OfferActiveTypes_Active = "OfferActiveTypes_Active";
            public const string OfferActiveTypes_Deleted = "OfferActiveTypes_Deleted";
            public const string OfferActiveTypes_Inactive = "OfferActiveTypes_Inactive";
            public const string OfferActiveTypes_Unknown = "OfferActiveTypes_Unknown";
            public const string OfferTypeUsedInFilling_OfferItemsAll = "OfferTypeUsedInFilling_OfferItemsAll";
            public const string OfferTypeUsedInFilling_OfferItemsWithStatusOff = "OfferTypeUsedInFilling_OfferItemsWithStatusOff";
            public const string OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOn = "OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOn";
            public const string OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOnto = "OfferTypeUsedInFilling_OfferItemsWithStatusOffAndOnto";
            public const string OfferTypeUsedInFilling_OfferItemsWithStatusOn = "OfferTypeUsedInFilling_OfferItemsWithStatusOn";
            public const string OfferTypeUsedInFilling_OfferItemsWithStatusOnAndOnto = "OfferTypeUsedInFilling_OfferItemsWithStatusOnAndOnto";
            public const string OfferTypeUsedInFilling_OfferItemsWithStatusOnto = "OfferTypeUsedInFilling_OfferItemsWithStatusOnto";
            public const string PaymentTypes_Bon = "PaymentTypes_Bon";
            public const string PaymentTypes_Card = "PaymentTypes_Card";
            public const string PaymentTypes_Cash = "PaymentTypes_Cash";
            public const string PaymentTypes_CasualSell = "PaymentTypes_CasualSell";
            public const string PaymentTypes_Internal = "PaymentTypes_Internal";
            public const string PaymentTypes_LeftToPay = "PaymentTypes_LeftToPay";
            public const string PaymentTypes_MoneyTransfer = "PaymentTypes_MoneyTransfer";
            public const string PaymentTypes_None = "PaymentTypes_None";
            public const string PaymentTypes_Other = "PaymentTypes_Other";
            public const string PaymentTypes_PrePaid = "PaymentTypes_PrePaid";
            public const string ReportTypes_FullReport = "ReportTypes_FullReport";
            public const string ReportTypes_MonthlyReport = "ReportTypes_MonthlyReport";
            public const string ReportTypes_MonthlySalesReport = "ReportTypes_MonthlySalesReport";
            public const string ReportTypes_SalesReport = "ReportTypes_SalesReport";
            public const string ResetType_Annually = "ResetType_Annually";
            public const string ResetType_Monthly = "ResetType_Monthly";
            public const string ResetType_Never = "ResetType_Never";
            public const string VatRateTypes_Var0Perc = "VatRateTypes_Var0Perc";
            public const string VatRateTypes_Vat23Perc = "VatRateTypes_Vat23Perc";
            public const string VatRateTypes_Vat5Perc = "VatRateTypes_Vat5Perc";
            public const string VatRateTypes_Vat7Perc = "VatRateTypes_Vat7Perc";
            public const string VatRateTypes_Vat8Perc = "VatRateTypes_Vat8Perc";
            /// <summary>
            /// This is the last constant; it matches the VatRateTypes_VatFree property.
            /// </summary>
            public const string VatRateTypes_VatFree = "VatRateTypes_VatFree";
        }
    }
}
