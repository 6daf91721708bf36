namespace CalteNix.Addax.Entities {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public class EntityStrings {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        public EntityStrings() {
        }
        
        public static object InternalSyncObject {
            get {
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
                if (object.ReferenceEquals(_resourceManager, null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Entities.EntityStrings", typeof(EntityStrings).Assembly));
                        }
                    }
                    finally {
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
                _resourceCulture = value;
            }
        }
        
        public static string Contractor_Address {
            get {
                return ResourceManager.GetString("Contractor_Address", _resourceCulture);
            }
        }
        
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
        
        public static string SaleTime {
            get {
                return ResourceManager.GetString("SaleTime", _resourceCulture);
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public class ResourceNames {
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
            public const string SaleTime = "SaleTime";
        }
    }
}
