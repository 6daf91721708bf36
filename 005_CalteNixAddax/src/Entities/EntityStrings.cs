/*
 * Looks up localized display texts by key from the embedded resources named after this class,
 * through one lazily created ResourceManager shared by every static property. Each getter passes
 * its own name as the key together with Culture, and a null Culture makes lookups follow the
 * calling thread's UI culture. Creation of the manager is guarded by a double check around a lock
 * whose object is itself installed with an atomic compare, so only one manager is kept even when
 * several threads touch the class first at once. The nested ResourceNames class repeats each
 * getter's key as a constant.
 */
namespace CalteNix.Addax.Entities {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public class EntityStrings {
        
        /// <summary>
        /// Null only until the first read of ResourceManager; after that the one instance serves
        /// every lookup in the class.
        /// </summary>
        private static global::System.Resources.ResourceManager _resourceManager;
        
        /// <summary>
        /// Lock object for creating _resourceManager, itself created on demand by
        /// InternalSyncObject.
        /// </summary>
        private static object _internalSyncObject;
        
        /// <summary>
        /// Culture for every lookup in this class; null means each call uses the calling thread's
        /// current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        /// <summary>
        /// Every member is static, so an instance carries no state of its own.
        /// </summary>
        public EntityStrings() {
        }
        
        public static object InternalSyncObject {
            get {
                // CompareExchange stores the new object only if the field is still null; when two
                // threads race, the loser's object is dropped and both return the winner, so every
                // caller locks the same object.
                if ((_internalSyncObject == null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The unlocked check lets every read after initialization skip the lock entirely.
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        // Checked again under the lock, since another thread may have created the
                        // manager between the first check and Monitor.Enter; without this a second
                        // manager would replace the first.
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            // The base name is this class's full name, looked up in the assembly
                            // that holds EntityStrings; a name that matches no embedded resource
                            // does not fail here but at the first GetString. Exchange writes the
                            // reference with a full fence, so a thread on the unlocked path sees a
                            // fully built manager.
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Entities.EntityStrings", typeof(EntityStrings).Assembly));
                        }
                    }
                    finally {
                        // Exit sits in finally so the lock is released even if construction
                        // throws, leaving later callers free to try again.
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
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
            set {
                // The field is static and written without a lock, so a new value applies to later
                // lookups on every thread.
                _resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The first getter read on any thread triggers creation of the manager. With Culture set
        /// to pl-PL, lookup tries pl-PL, then pl, then the neutral resources, and returns null if
        /// none of them holds the key.
        /// </summary>
        public static string Contractor_Address {
            get {
                return ResourceManager.GetString("Contractor_Address", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A key missing from every culture gives null rather than an error, so a misspelled key in
        /// a getter shows up only as a null text at run time.
        /// </summary>
        public static string Contractor_BankAccount {
            get {
                return ResourceManager.GetString("Contractor_BankAccount", _resourceCulture);
            }
        }
        
        public static string Contractor_City {
            get {
                return ResourceManager.GetString("Contractor_City", _resourceCulture);
            }
        }
        
        public static string Contractor_Code {
            get {
                return ResourceManager.GetString("Contractor_Code", _resourceCulture);
            }
        }
        
        public static string Contractor_ContactPersonName {
            get {
                return ResourceManager.GetString("Contractor_ContactPersonName", _resourceCulture);
            }
        }
        
        public static string Contractor_ContractorType {
            get {
                return ResourceManager.GetString("Contractor_ContractorType", _resourceCulture);
            }
        }
        
        /// <summary>
        /// After the first lookup for a culture, the manager keeps that culture's resource set, so
        /// later getters do not reload the assembly's resources.
        /// </summary>
        public static string Contractor_Country {
            get {
                return ResourceManager.GetString("Contractor_Country", _resourceCulture);
            }
        }
        
        public static string Contractor_Discount {
            get {
                return ResourceManager.GetString("Contractor_Discount", _resourceCulture);
            }
        }
        
        public static string Contractor_Email {
            get {
                return ResourceManager.GetString("Contractor_Email", _resourceCulture);
            }
        }
        
        public static string Contractor_Name {
            get {
                return ResourceManager.GetString("Contractor_Name", _resourceCulture);
            }
        }
        
        public static string Contractor_Nip {
            get {
                return ResourceManager.GetString("Contractor_Nip", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys sort alphabetically within each prefix group, and the groups themselves follow the
        /// same order, which keeps this list and the constants in ResourceNames aligned line for
        /// line.
        /// </summary>
        public static string Contractor_PostCode {
            get {
                return ResourceManager.GetString("Contractor_PostCode", _resourceCulture);
            }
        }
        
        public static string Contractor_RegonNumber {
            get {
                return ResourceManager.GetString("Contractor_RegonNumber", _resourceCulture);
            }
        }
        
        public static string Contractor_RegonShort {
            get {
                return ResourceManager.GetString("Contractor_RegonShort", _resourceCulture);
            }
        }
        
        public static string Contractor_Street {
            get {
                return ResourceManager.GetString("Contractor_Street", _resourceCulture);
            }
        }
        
        public static string Contractor_Telephone1 {
            get {
                return ResourceManager.GetString("Contractor_Telephone1", _resourceCulture);
            }
        }
        
        public static string Contractor_Telephone2 {
            get {
                return ResourceManager.GetString("Contractor_Telephone2", _resourceCulture);
            }
        }
        
        public static string Country_Code {
            get {
                return ResourceManager.GetString("Country_Code", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Document_ keys start here; each read asks the manager again, so a changed Culture
        /// affects the next read without any reset.
        /// </summary>
        public static string Document_ContractorRegistryNumber {
            get {
                return ResourceManager.GetString("Document_ContractorRegistryNumber", _resourceCulture);
            }
        }
        
        public static string Document_CreationTime {
            get {
                return ResourceManager.GetString("Document_CreationTime", _resourceCulture);
            }
        }
        
        public static string Document_DocumentNumber {
            get {
                return ResourceManager.GetString("Document_DocumentNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        /// LeftToPay and LeftToPayPurchase are separate keys, so each text can be translated or
        /// changed on its own.
        /// </summary>
        public static string Document_LeftToPay {
            get {
                return ResourceManager.GetString("Document_LeftToPay", _resourceCulture);
            }
        }
        
        public static string Document_LeftToPayPurchase {
            get {
                return ResourceManager.GetString("Document_LeftToPayPurchase", _resourceCulture);
            }
        }
        
        public static string Document_NetTotalValue {
            get {
                return ResourceManager.GetString("Document_NetTotalValue", _resourceCulture);
            }
        }
        
        public static string Document_PaymentTime {
            get {
                return ResourceManager.GetString("Document_PaymentTime", _resourceCulture);
            }
        }
        
        public static string Document_PaymentType {
            get {
                return ResourceManager.GetString("Document_PaymentType", _resourceCulture);
            }
        }
        
        public static string Document_PrintTime {
            get {
                return ResourceManager.GetString("Document_PrintTime", _resourceCulture);
            }
        }
        
        public static string Document_ReceiptInvoice {
            get {
                return ResourceManager.GetString("Document_ReceiptInvoice", _resourceCulture);
            }
        }
        
        public static string Document_ReceiverContractorName {
            get {
                return ResourceManager.GetString("Document_ReceiverContractorName", _resourceCulture);
            }
        }
        
        public static string Document_Remarks {
            get {
                return ResourceManager.GetString("Document_Remarks", _resourceCulture);
            }
        }
        
        public static string Document_StockModificationTime {
            get {
                return ResourceManager.GetString("Document_StockModificationTime", _resourceCulture);
            }
        }
        
        public static string Document_TotalPaidValue {
            get {
                return ResourceManager.GetString("Document_TotalPaidValue", _resourceCulture);
            }
        }
        
        public static string Document_TotalPurchaseValue {
            get {
                return ResourceManager.GetString("Document_TotalPurchaseValue", _resourceCulture);
            }
        }
        
        public static string Document_TotalValue {
            get {
                return ResourceManager.GetString("Document_TotalValue", _resourceCulture);
            }
        }
        
        /// <summary>
        /// OfferItem_ keys; a getter that throws MissingManifestResourceException means no resource
        /// set could be found for the neutral culture, not that this one key is missing.
        /// </summary>
        public static string OfferItem_ActivityStatus {
            get {
                return ResourceManager.GetString("OfferItem_ActivityStatus", _resourceCulture);
            }
        }
        
        public static string OfferItem_BulkGrossPrice {
            get {
                return ResourceManager.GetString("OfferItem_BulkGrossPrice", _resourceCulture);
            }
        }
        
        public static string OfferItem_BulkPrice {
            get {
                return ResourceManager.GetString("OfferItem_BulkPrice", _resourceCulture);
            }
        }
        
        public static string OfferItem_Container {
            get {
                return ResourceManager.GetString("OfferItem_Container", _resourceCulture);
            }
        }
        
        public static string OfferItem_ProductName {
            get {
                return ResourceManager.GetString("OfferItem_ProductName", _resourceCulture);
            }
        }
        
        public static string OfferItem_RetailGrossPrice {
            get {
                return ResourceManager.GetString("OfferItem_RetailGrossPrice", _resourceCulture);
            }
        }
        
        public static string OfferItem_RetailPrice {
            get {
                return ResourceManager.GetString("OfferItem_RetailPrice", _resourceCulture);
            }
        }
        
        public static string OfferItem_Size {
            get {
                return ResourceManager.GetString("OfferItem_Size", _resourceCulture);
            }
        }
        
        /// <summary>
        /// SaleTime is the only key here without a prefix before an underscore.
        /// </summary>
        public static string SaleTime {
            get {
                return ResourceManager.GetString("SaleTime", _resourceCulture);
            }
        }
        
        /// <summary>
        /// Stock_ keys; like every getter they call GetString, which throws
        /// InvalidOperationException if the resource stored under the name is not a string.
        /// </summary>
        public static string Stock_LowQuantity {
            get {
                return ResourceManager.GetString("Stock_LowQuantity", _resourceCulture);
            }
        }
        
        public static string Stock_MinimalQuantity {
            get {
                return ResourceManager.GetString("Stock_MinimalQuantity", _resourceCulture);
            }
        }
        
        public static string Stock_ModificationTime {
            get {
                return ResourceManager.GetString("Stock_ModificationTime", _resourceCulture);
            }
        }
        
        public static string Stock_OptimalQuantity {
            get {
                return ResourceManager.GetString("Stock_OptimalQuantity", _resourceCulture);
            }
        }
        
        public static string Stock_ProductName {
            get {
                return ResourceManager.GetString("Stock_ProductName", _resourceCulture);
            }
        }
        
        public static string Stock_ProductRetailGrossPrice {
            get {
                return ResourceManager.GetString("Stock_ProductRetailGrossPrice", _resourceCulture);
            }
        }
        
        public static string Stock_ProductRetailNetPrice {
            get {
                return ResourceManager.GetString("Stock_ProductRetailNetPrice", _resourceCulture);
            }
        }
        
        /// <summary>
        /// A new resource needs both a getter placed in alphabetical order and a constant with the
        /// same text in ResourceNames.
        /// </summary>
        public static string Stock_Quantity {
            get {
                return ResourceManager.GetString("Stock_Quantity", _resourceCulture);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public class ResourceNames {
            /// <summary>
            /// Passing one of these to ResourceManager.GetString together with Culture gives the
            /// same result as the getter of that name.
            /// </summary>
            public const string Contractor_Address = "Contractor_Address";
            public const string Contractor_BankAccount = "Contractor_BankAccount";
            public const string Contractor_City = "Contractor_City";
            public const string Contractor_Code = "Contractor_Code";
            public const string Contractor_ContactPersonName = "Contractor_ContactPersonName";
            public const string Contractor_ContractorType = "Contractor_ContractorType";
            public const string Contractor_Country = "Contractor_Country";
            public const string Contractor_Discount = "Contractor_Discount";
            public const string Contractor_Email = "Contractor_Email";
            public const string Contractor_Name = "Contractor_Name";
            public const string Contractor_Nip = "Contractor_Nip";
            public const string Contractor_PostCode = "Contractor_PostCode";
            public const string Contractor_RegonNumber = "Contractor_RegonNumber";
            public const string Contractor_RegonShort = "Contractor_RegonShort";
            public const string Contractor_Street = "Contractor_Street";
            public const string Contractor_Telephone1 = "Contractor_Telephone1";
            public const string Contractor_Telephone2 = "Contractor_Telephone2";
            public const string Country_Code = "Country_Code";
            /// <summary>
            /// Nothing checks these texts against the resources at compile time, so an edited value
            /// silently points to a different or missing key.
            /// </summary>
            public const string Document_ContractorRegistryNumber = "Document_ContractorRegistryNumber";
            public const string Document_CreationTime = "Document_CreationTime";
            public const string Document_DocumentNumber = "Document_DocumentNumber";
            public const string Document_LeftToPay = "Document_LeftToPay";
            public const string Document_LeftToPayPurchase = "Document_LeftToPayPurchase";
            public const string Document_NetTotalValue = "Document_NetTotalValue";
            public const string Document_PaymentTime = "Document_PaymentTime";
            public const string Document_PaymentType = "Document_PaymentType";
            public const string Document_PrintTime = "Document_PrintTime";
            public const string Document_ReceiptInvoice = "Document_ReceiptInvoice";
            public const string Document_ReceiverContractorName = "Document_ReceiverContractorName";
            public const string Document_Remarks = "Document_Remarks";
            public const string Document_StockModificationTime = "Document_StockModificationTime";
            public const string Document_TotalPaidValue = "Document_TotalPaidValue";
            public const string Document_TotalPurchaseValue = "Document_TotalPurchaseValue";
            public const string Document_TotalValue = "Document_TotalValue";
            /// <summary>
            /// The OfferItem_ constants keep the same order as their getters, so the two lists can
            /// be compared line by line.
            /// </summary>
            public const string OfferItem_ActivityStatus = "OfferItem_ActivityStatus";
            public const string OfferItem_BulkGrossPrice = "OfferItem_BulkGrossPrice";
            public const string OfferItem_BulkPrice = "OfferItem_BulkPrice";
            public const string OfferItem_Container = "OfferItem_Container";
            public const string OfferItem_ProductName = "OfferItem_ProductName";
            public const string OfferItem_RetailGrossPrice = "OfferItem_RetailGrossPrice";
            public const string OfferItem_RetailPrice = "OfferItem_RetailPrice";
            public const string OfferItem_Size = "OfferItem_Size";
            public const string SaleTime = "SaleTime";
            public const string Stock_LowQuantity = "Stock_LowQuantity";
            public const string Stock_MinimalQuantity = "Stock_MinimalQuantity";
            public const string Stock_ModificationTime = "Stock_ModificationTime";
            public const string Stock_OptimalQuantity = "Stock_OptimalQuantity";
            public const string Stock_ProductName = "Stock_ProductName";
            public const string Stock_ProductRetailGrossPrice = "Stock_ProductRetailGrossPrice";
            public const string Stock_ProductRetailNetPrice = "Stock_ProductRetailNetPrice";
            /// <summary>
            /// Last constant; it closes the Stock_ group, in the same position as the final getter
            /// above.
            /// </summary>
            public const string Stock_Quantity = "Stock_Quantity";
        }
    }
}
