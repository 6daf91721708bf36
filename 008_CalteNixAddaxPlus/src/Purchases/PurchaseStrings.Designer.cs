namespace CalteNix.Addax.Plus.Purchases {
    /// <summary>
    ///   Klasa zasobu wyszukiwania napisów itd. do lokalizacji itd.
    /// </summary>
    // Klasa wygenerowana automatycznie przez narzędzie StronglyTypedResourceBuilderEx.
    // Aby dodać lub usunąć element członkowski, edytuj plik .ResX, a następnie ponownie wygeneruj klasę.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public class PurchaseStrings {
        
        private static global::System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        /// <summary>
        ///   Służy do przypisania w projekcie klas zasobów sparametryzowanych za pomocą StronglyTypedResourceBuilder
        /// </summary>
        public PurchaseStrings() {
        }
        
        /// <summary>
        ///   Gets the global lock of ResourceManager and CultureInfo.
        /// </summary>
        public static object InternalSyncObject {
            get {
                if ((_internalSyncObject == null)) {
                    object s = new object();
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, s, null);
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
                    lock (InternalSyncObject) {
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalteNix.Addax.Plus.Purchases.PurchaseStrings", typeof(PurchaseStrings).Assembly);
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, temp);
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Przesłania właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów za pomocą tej wyspecjalizowanej klasy zasobów.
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nowa sprzedaż.
        /// </summary>
        public static string NewPurchase {
            get {
                return ResourceManager.GetString("NewPurchase", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zamówienie.
        /// </summary>
        public static string Order {
            get {
                return ResourceManager.GetString("Order", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zapytanie cenowe.
        /// </summary>
        public static string PricingRequest {
            get {
                return ResourceManager.GetString("PricingRequest", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Sprzedaż.
        /// </summary>
        public static string PurchaseDocument {
            get {
                return ResourceManager.GetString("PurchaseDocument", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Sprzedaż.
        /// </summary>
        public static string Purchases {
            get {
                return ResourceManager.GetString("Purchases", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wysłany.
        /// </summary>
        public static string Sent {
            get {
                return ResourceManager.GetString("Sent", _resourceCulture);
            }
        }

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wysłany.
        /// </summary>
        public static string SentButton
        {
            get
            {
                return ResourceManager.GetString("SentButton", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Modyfikacja.
        /// </summary>
        public static string StockModificationShort {
            get {
                return ResourceManager.GetString("StockModificationShort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Stałe z nazwami kluczy w pliku zasobów.
        ///   Można na przykład uzyskać dostęp do nazwy ResourceName
        ///   wyrażeniem ResourceClass.ResourceNames.ResourceName
        /// </summary>
        public class ResourceNames {
            
            /// <summary>
            ///  Nazwa: NewPurchase.
            ///   Wartość: Nowa sprzedaż
            /// </summary>
            public const string NewPurchase = "NewPurchase";
            
            /// <summary>
            ///  Nazwa: Order.
            ///   Wartość: Zamówienie
            /// </summary>
            public const string Order = "Order";
            
            /// <summary>
            ///  Nazwa: PricingRequest.
            ///   Wartość: Zapytanie cenowe
            /// </summary>
            public const string PricingRequest = "PricingRequest";
            
            /// <summary>
            ///  Nazwa: PurchaseDocument.
            ///   Wartość: Sprzedaż
            /// </summary>
            public const string PurchaseDocument = "PurchaseDocument";
            
            /// <summary>
            ///  Nazwa: Purchases.
            ///   Wartość: Sprzedaż
            /// </summary>
            public const string Purchases = "Purchases";
            
            /// <summary>
            ///  Nazwa: Sent.
            ///   Wartość: Wysłany
            /// </summary>
            public const string Sent = "Sent";

            /// <summary>
            ///  Nazwa: SentButton.
            ///   Wartość: Wysłany
            /// </summary>
            public const string SentButton = "SentButton";
            
            /// <summary>
            ///  Nazwa: StockModificationShort.
            ///   Wartość: Modyfikacja
            /// </summary>
            public const string StockModificationShort = "StockModificationShort";
        }
    }
}
