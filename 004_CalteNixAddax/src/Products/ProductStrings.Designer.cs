namespace CalteNix.Addax.Products {
    /// <summary>
    ///  Klasa zasobów warstwy danych o typie silnie zastrzeżonym, z przeznaczeniem do wyszukiwania zlokalizowanych ciągów itd.
    /// </summary>
    // Klasa ta została automatycznie wygenerowana za pomocą klasy StronglyTypedResourceBuilder
    // przez narzędzie takie jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć element członkowski, edytuj plik .ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt w programie VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public class ProductStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static object resourceManInternalSyncObject;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public ProductStrings() {
        }

        public static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(resourceManInternalSyncObject, null)) {
                    System.Threading.Interlocked.CompareExchange(ref resourceManInternalSyncObject, new object(), null);
                }
                return resourceManInternalSyncObject;
            }
        }

        
        /// <summary>
        ///  Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if (ReferenceEquals(resourceMan, null)) {
                            System.Threading.Interlocked.Exchange(ref resourceMan, new global::System.Resources.ResourceManager("CalteNix.Addax.Products.ProductStrings", typeof(ProductStrings).Assembly));
                        }
                    } finally {
                        global::System.Threading.Monitor.Exit(InternalSyncObject);
                    }
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///  Zastępuje właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///  przypadków przeszukiwania zasobów za pomocą tej klasy zasobów w warstwie danych o typie silnie zastrzeżonym.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Dodaj produkt.
        /// </summary>
        public static string AddProduct {
            get {
                return ResourceManager.GetString("AddProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Czy na pewno chcesz nadpisać kategorie produktu?.
        /// </summary>
        public static string CategoriesSaveConfirmation {
            get {
                return ResourceManager.GetString("CategoriesSaveConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Modyfikacja.
        /// </summary>
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Podany kod istnieje już w bazie. Proszę, podaj inny kod.
        /// </summary>
        public static string CodeExistError {
            get {
                return ResourceManager.GetString("CodeExistError", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Brak kodu. Proszę, podaj kod produktu.
        /// </summary>
        public static string CodeMissingError {
            get {
                return ResourceManager.GetString("CodeMissingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Czy na pewno usunąć produkt?.
        /// </summary>
        public static string DeleteProduct {
            get {
                return ResourceManager.GetString("DeleteProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cena przecen..
        /// </summary>
        public static string DiscountedPrice {
            get {
                return ResourceManager.GetString("DiscountedPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Wartość brutto.
        /// </summary>
        public static string GrossValue {
            get {
                return ResourceManager.GetString("GrossValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Modyfikacja grupowa produktów.
        /// </summary>
        public static string GroupProductModification {
            get {
                return ResourceManager.GetString("GroupProductModification", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Podana nazwa istnieje już w bazie. Proszę podać inną nazwę.
        /// </summary>
        public static string NameExistError {
            get {
                return ResourceManager.GetString("NameExistError", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Brak nazwy. Proszę, podaj nazwę produktu.
        /// </summary>
        public static string NameMissingError {
            get {
                return ResourceManager.GetString("NameMissingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cena netto.
        /// </summary>
        public static string NetPrice {
            get {
                return ResourceManager.GetString("NetPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Wartość netto.
        /// </summary>
        public static string NetValue {
            get {
                return ResourceManager.GetString("NetValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Kategoria.
        /// </summary>
        public static string ProductCategory {
            get {
                return ResourceManager.GetString("ProductCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Kod.
        /// </summary>
        public static string ProductCode {
            get {
                return ResourceManager.GetString("ProductCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Nazwa.
        /// </summary>
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Kod PKWiU.
        /// </summary>
        public static string ProductPKWIU {
            get {
                return ResourceManager.GetString("ProductPKWIU", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Produkty.
        /// </summary>
        public static string Products {
            get {
                return ResourceManager.GetString("Products", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Jednostka sprzedaży.
        /// </summary>
        public static string ProductSaleMeasureUnit {
            get {
                return ResourceManager.GetString("ProductSaleMeasureUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Jedn. sprzedaży.
        /// </summary>
        public static string ProductSaleMeasureUnitSh {
            get {
                return ResourceManager.GetString("ProductSaleMeasureUnitSh", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Podkategoria.
        /// </summary>
        public static string ProductSubcategory {
            get {
                return ResourceManager.GetString("ProductSubcategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to VAT.
        /// </summary>
        public static string ProductVatRate {
            get {
                return ResourceManager.GetString("ProductVatRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Podpis osoby upoważnionej do odbioru.
        /// </summary>
        public static string VATInvoiceCustomerSignature {
            get {
                return ResourceManager.GetString("VATInvoiceCustomerSignature", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Podpis osoby upoważnionej do wystawienia faktury.
        /// </summary>
        public static string VATInvoiceSellerSignatureText {
            get {
                return ResourceManager.GetString("VATInvoiceSellerSignatureText", resourceCulture);
            }
        }
        
        public class ResourceNames {
            
            public const string AddProduct = "AddProduct";
            
            public const string CategoriesSaveConfirmation = "CategoriesSaveConfirmation";
            
            public const string Change = "Change";
            
            public const string CodeExistError = "CodeExistError";
            
            public const string CodeMissingError = "CodeMissingError";
            
            public const string DeleteProduct = "DeleteProduct";
            
            public const string DiscountedPrice = "DiscountedPrice";
            
            public const string GrossValue = "GrossValue";
            
            public const string GroupProductModification = "GroupProductModification";
            
            public const string NameExistError = "NameExistError";
            
            public const string NameMissingError = "NameMissingError";
            
            public const string NetPrice = "NetPrice";
            
            public const string NetValue = "NetValue";
            
            public const string ProductCategory = "ProductCategory";
            
            public const string ProductCode = "ProductCode";
            
            public const string ProductName = "ProductName";
            
            public const string ProductPKWIU = "ProductPKWIU";
            
            public const string Products = "Products";
            
            public const string ProductSaleMeasureUnit = "ProductSaleMeasureUnit";
            
            public const string ProductSaleMeasureUnitSh = "ProductSaleMeasureUnitSh";

            public const string ProductSubcategory = "ProductSubcategory";
            
            public const string ProductVatRate = "ProductVatRate";
            
            public const string VATInvoiceCustomerSignature = "VATInvoiceCustomerSignature";
            
            public const string VATInvoiceSellerSignatureText = "VATInvoiceSellerSignatureText";
            
            public ResourceNames() {
            }
        }
    }
}
