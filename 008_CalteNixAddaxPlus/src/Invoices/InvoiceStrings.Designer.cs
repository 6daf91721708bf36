#pragma warning disable 1591

namespace CalteNix.Addax.Plus.Invoices {
    
    
    /// <summary>
    ///   Klasa zasobów z silnym typem służąca między innymi do wyszukiwania ciągów znaków.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana za pomocą klasy StronglyTypedResourceBuilder.
    // narzędzia, takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik ResX, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class InvoiceStrings {
        
        private static global::System.Resources.ResourceManager _resourceManager;
		
		private static object _internalSyncObject;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        public InvoiceStrings()
        {
        }
		
		public static object InternalSyncObject
        {   
            get
            {
                if (_internalSyncObject == null)
                {               
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(_resourceManager, null))
                {
					lock (InternalSyncObject)
					{
						if (object.ReferenceEquals(_resourceManager, null))
						{
		                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalteNix.Addax.Plus.Invoices.InvoiceStrings", typeof(InvoiceStrings).Assembly);
		                    global::System.Threading.Interlocked.Exchange(ref _resourceManager, temp);
						}
					}
                }
                return _resourceManager;
            }
        }
        
        /// <summary>
        ///   Powtarza właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów przy użyciu tej silnie typizowanej klasy zasobów.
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków CannotEditWithPayments.
        /// </summary>
        public static string CannotEditWithPayments
        {
            get
            {
                return ResourceManager.GetString("CannotEditWithPayments", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Na podstawie przedstawionej faktury za zakupione działa
        /// iż {0} zalega z opłatą w terminie, w związku z tym wzywamy do zapłaty za.
        /// </summary>
        public static string InvoiceContractorHeader
        {
            get
            {
                return ResourceManager.GetString("InvoiceContractorHeader", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Data sporządzenia.
        /// </summary>
        public static string InvoiceCreationTime
        {
            get
            {
                return ResourceManager.GetString("InvoiceCreationTime", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Podpis nabywcy.
        /// </summary>
        public static string InvoiceCustomerSignature
        {
            get
            {
                return ResourceManager.GetString("InvoiceCustomerSignature", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Numer faktury.
        /// </summary>
        public static string InvoiceNumber
        {
            get
            {
                return ResourceManager.GetString("InvoiceNumber", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Nr..
        /// </summary>
        public static string InvoiceNumberShort
        {
            get
            {
                return ResourceManager.GetString("InvoiceNumberShort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Historia płatności.
        /// </summary>
        public static string InvoicePaymentHistory
        {
            get
            {
                return ResourceManager.GetString("InvoicePaymentHistory", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Faktury.
        /// </summary>
        public static string Invoices
        {
            get
            {
                return ResourceManager.GetString("Invoices", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków W razie nieterminowej zapłaty naliczane będą odsetki zgodnie z Ustawą.
        /// </summary>
        public static string InvoiceSellerSignatureText
        {
            get
            {
                return ResourceManager.GetString("InvoiceSellerSignatureText", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Wartość faktury.
        /// </summary>
        public static string InvoiceValue
        {
            get
            {
                return ResourceManager.GetString("InvoiceValue", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Faktura VAT.
        /// </summary>
        public static string InvoiceVAT
        {
            get
            {
                return ResourceManager.GetString("InvoiceVAT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Faktura VAT korygująca.
        /// </summary>
        public static string InvoiceVATCorrection
        {
            get
            {
                return ResourceManager.GetString("InvoiceVATCorrection", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Faktura VAT DUPLIKAT.
        /// </summary>
        public static string InvoiceVATDuplicate
        {
            get
            {
                return ResourceManager.GetString("InvoiceVATDuplicate", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków NV VAT 23.
        /// </summary>
        public static string NetValueVat23
        {
            get
            {
                return ResourceManager.GetString("NetValueVat23", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków NV VAT 5.
        /// </summary>
        public static string NetValueVat5
        {
            get
            {
                return ResourceManager.GetString("NetValueVat5", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków NV VAT 8.
        /// </summary>
        public static string NetValueVat8
        {
            get
            {
                return ResourceManager.GetString("NetValueVat8", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Nowa faktura.
        /// </summary>
        public static string NewInvoice
        {
            get
            {
                return ResourceManager.GetString("NewInvoice", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków MM.
        /// </summary>
        public static string StockModificationShort
        {
            get
            {
                return ResourceManager.GetString("StockModificationShort", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków PLN VAT 23.
        /// </summary>
        public static string Vat23Value
        {
            get
            {
                return ResourceManager.GetString("Vat23Value", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków PLN VAT 5.
        /// </summary>
        public static string Vat5Value
        {
            get
            {
                return ResourceManager.GetString("Vat5Value", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków PLN VAT 8.
        /// </summary>
        public static string Vat8Value
        {
            get
            {
                return ResourceManager.GetString("Vat8Value", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków Na podstawie przedstawionej faktury za zakupione działa
        /// iż {0} zalega z opłatą w terminie, w związku z tym wzywamy do zapłaty za.
        /// </summary>
        public static string InvoiceContractorHeaderFormat(object arg0) {
            return string.Format(_resourceCulture, InvoiceContractorHeader, arg0);
        }
        
        public class ResourceNames
        {
            public const string CannotEditWithPayments = "CannotEditWithPayments";
            public const string InvoiceContractorHeader = "InvoiceContractorHeader";
            public const string InvoiceCreationTime = "InvoiceCreationTime";
            public const string InvoiceCustomerSignature = "InvoiceCustomerSignature";
            public const string InvoiceNumber = "InvoiceNumber";
            public const string InvoiceNumberShort = "InvoiceNumberShort";
            public const string InvoicePaymentHistory = "InvoicePaymentHistory";
            public const string Invoices = "Invoices";
            public const string InvoiceSellerSignatureText = "InvoiceSellerSignatureText";
            public const string InvoiceValue = "InvoiceValue";
            public const string InvoiceVAT = "InvoiceVAT";
            public const string InvoiceVATCorrection = "InvoiceVATCorrection";
            public const string InvoiceVATDuplicate = "InvoiceVATDuplicate";
            public const string NetValueVat23 = "NetValueVat23";
            public const string NetValueVat5 = "NetValueVat5";
            public const string NetValueVat8 = "NetValueVat8";
            public const string NewInvoice = "NewInvoice";
            public const string StockModificationShort = "StockModificationShort";
            public const string Vat23Value = "Vat23Value";
            public const string Vat5Value = "Vat5Value";
            public const string Vat8Value = "Vat8Value";
        }
    }
}

#pragma warning restore 1591
