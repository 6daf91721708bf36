namespace CalteNix.Addax.Plus.StockDocuments {
    /// <summary>
    ///   Klasa zasobu wymagająca ścisłego typowania do wyszukiwania zlokalizowanych ciągów itp.
    /// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
	public class StockDocumentsStrings {
        
		private static global::System.Resources.ResourceManager _resourceManager;

		private static object _internalSyncObject;  //lepiej lockować jakiś obiekt niż całą klasę

		private static global::System.Globalization.CultureInfo _resourceCulture;

		public StockDocumentsStrings() {
		}

		/// <summary>
		///   Zwraca obiekt synchronizacji używany przez tę klasę.
		/// </summary>
		public static object InternalSyncObject {
			get {
				if ((_internalSyncObject == null)) {
					global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
				}
				return _internalSyncObject;
			}
		}
       
		/// <summary>
		///   Zwraca buforowane wystąpienie usługi ResourceManager użytej przez tę klasę.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if ((_resourceManager == null)) {
					global::System.Threading.Monitor.Enter(InternalSyncObject);
					try	{
						if ((_resourceManager == null)) {
							global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Plus.StockDocuments.StockDocumentsStrings", typeof(StockDocumentsStrings).Assembly));
						}
					} finally {
						global::System.Threading.Monitor.Exit(InternalSyncObject);
					}
				}
				return _resourceManager;
			}
		}
       
		/// <summary>
		///   Znakowa kultura bieżącego wątku przesłaniana przez tę klasę zasobu wymaga ścisłego typowania 
		///   do wyszukiwania zlokalizowanych ciągów.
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
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Wydający.
		/// </summary>
		public static string Giver {
			get {
				return ResourceManager.GetString("Giver", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Cena netto.
		/// </summary>
		public static string NetSalePrice {
			get {
				return ResourceManager.GetString("NetSalePrice", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Nowy dokument..
		/// </summary>
		public static string NewStockDocument {
			get {
				return ResourceManager.GetString("NewStockDocument", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Odbiorca.
		/// </summary>
		public static string Receiver {
			get {
				return ResourceManager.GetString("Receiver", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Dokumenty magazynowe.
		/// </summary>
		public static string ShowStockDocuments {
			get {
				return ResourceManager.GetString("ShowStockDocuments", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Dokumenty magazynowe.
		/// </summary>
		public static string StockDocuments {
			get {
				return ResourceManager.GetString("StockDocuments", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do kontrahent.
		/// </summary>
		public static string StockDocumentsContractorHeader {
			get {
				return ResourceManager.GetString("StockDocumentsContractorHeader", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Modyfikacja magazynu.
		/// </summary>
		public static string StockModificationShort {
			get {
				return ResourceManager.GetString("StockModificationShort", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Dostawca.
		/// </summary>
		public static string Supplier {
			get {
				return ResourceManager.GetString("Supplier", _resourceCulture);
			}
		}

		public class ResourceNames {

			public const string Giver = "Giver";

			public const string NetSalePrice = "NetSalePrice";

			public const string NewStockDocument = "NewStockDocument";

			public const string Receiver = "Receiver";

			public const string ShowStockDocuments = "ShowStockDocuments";

			public const string StockDocuments = "StockDocuments";

			public const string StockDocumentsContractorHeader = "StockDocumentsContractorHeader";

			public const string StockModificationShort = "StockModificationShort";

			public const string Supplier = "Supplier";

		}

	}
}
