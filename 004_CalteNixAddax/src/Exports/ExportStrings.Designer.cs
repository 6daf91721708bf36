namespace CalteNix.Addax.Exports
{
	/// <summary>
	///   Klasa zasobu wymagająca ścisłego typowania do wyszukiwania itp.
	/// </summary>
	// Ta klasa została wygenerowana automatycznie przez klasę StronglyTypedResourceBuilder
	// za pośrednictwem narzędzia takiego jak ResGen lub Visual Studio.
	// Aby dodać lub usunąć składową, należy edytować plik ResX, a następnie ponownie uruchomić narzędzie ResGen
	// z opcją /str lub przebudować projekt programu VS.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0"),
	 global::System.Diagnostics.DebuggerNonUserCodeAttribute(),
	 global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
	public class ExportStrings {
		
		private static global::System.Resources.ResourceManager _resourceManager;
		
		private static object _internalSyncObject;
		
		private static global::System.Globalization.CultureInfo _resourceCulture;
		
		public ExportStrings() {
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
		///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(_resourceManager, null)) {
					global::System.Threading.Monitor.Enter(InternalSyncObject);
					try {
						if (object.ReferenceEquals(_resourceManager, null)) {
							global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Exports.ExportStrings", typeof(ExportStrings).Assembly));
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
		///   Przesłania bieżącą właściwość CurrentUICulture bieżącego wątku dla wszystkich
		///   przypadków Zasobu wyszukiwania za pomocą tej klasy zasobu wymagającego ścisłego typowania.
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
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Nazwa kolumny.
		/// </summary>
		public static string ColumnName {
			get {
				return ResourceManager.GetString("ColumnName", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Szerokość kolumny.
		/// </summary>
		public static string ColumnWidth {
			get {
				return ResourceManager.GetString("ColumnWidth", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Opakowanie.
		/// </summary>
		public static string ContainerColumn {
			get {
				return ResourceManager.GetString("ContainerColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do wyeksportowano {0} o {1}.
		/// </summary>
		public static string DataExportedOn {
			get {
				return ResourceManager.GetString("DataExportedOn", _resourceCulture);
			}
		}

		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Rabat.
		/// </summary>
		public static string DiscountColumn {
			get {
				return ResourceManager.GetString("DiscountColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Wystawił.
		/// </summary>
		public static string DocumentCreator {
			get {
				return ResourceManager.GetString("DocumentCreator", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Dane o płatnościach.
		/// </summary>
		public static string DocumentPayments {
			get {
				return ResourceManager.GetString("DocumentPayments", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Odbiorca.
		/// </summary>
		public static string DocumentReceiver {
			get {
				return ResourceManager.GetString("DocumentReceiver", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Uwagi.
		/// </summary>
		public static string DocumentRemarks {
			get {
				return ResourceManager.GetString("DocumentRemarks", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Elementy do wyeksportowania.
		/// </summary>
		public static string ElementsToExport {
			get {
				return ResourceManager.GetString("ElementsToExport", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Kolumna.
		/// </summary>
		public static string ExportColumn {
			get {
				return ResourceManager.GetString("ExportColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Rozmiar czcionki.
		/// </summary>
		public static string FontSize {
			get {
				return ResourceManager.GetString("FontSize", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Podziel dane na kategorie (sekcje).
		/// </summary>
		public static string FormatByCategories {
			get {
				return ResourceManager.GetString("FormatByCategories", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Nagłówek.
		/// </summary>
		public static string Header {
			get {
				return ResourceManager.GetString("Header", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Elementy dokumentu.
		/// </summary>
		public static string ItemsDataToExport {
			get {
				return ResourceManager.GetString("ItemsDataToExport", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Orientacja pozioma.
		/// </summary>
		public static string LandscapeOrientation {
			get {
				return ResourceManager.GetString("LandscapeOrientation", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Kod u kontrahenta.
		/// </summary>
		public static string OfferCodeColumn {
			get {
				return ResourceManager.GetString("OfferCodeColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do PKWiU.
		/// </summary>
		public static string PkwiuColumn {
			get {
				return ResourceManager.GetString("PkwiuColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Ceny.
		/// </summary>
		public static string PricesColumns {
			get {
				return ResourceManager.GetString("PricesColumns", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Cena zakupu.
		/// </summary>
		public static string PurchasePriceColumn {
			get {
				return ResourceManager.GetString("PurchasePriceColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Kurs euro.
		/// </summary>
		public static string Rate {
			get {
				return ResourceManager.GetString("Rate", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Rozmiar.
		/// </summary>
		public static string SizeColumn {
			get {
				return ResourceManager.GetString("SizeColumn", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Podsumowanie.
		/// </summary>
		public static string Summary {
			get {
				return ResourceManager.GetString("Summary", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do Podsumowanie w euro.
		/// </summary>
		public static string SummaryInEuro {
			get {
				return ResourceManager.GetString("SummaryInEuro", _resourceCulture);
			}
		}
		
		/// <summary>
		///   Wyszukuje zlokalizowany ciąg znaków podobny do wyeksportowano {0} o {1}.
		/// </summary>
		public static string DataExportedOnFormat(object arg0) {
			return string.Format(_resourceCulture, DataExportedOn, arg0);
		}

		public class ResourceNames {
			
			public const string ColumnName = "ColumnName";
			
			public const string ColumnWidth = "ColumnWidth";
			
			public const string ContainerColumn = "ContainerColumn";
			
			public const string DataExportedOn = "DataExportedOn";
			
			public const string DiscountColumn = "DiscountColumn";
			
			public const string DocumentCreator = "DocumentCreator";
			
			public const string DocumentPayments = "DocumentPayments";
			
			public const string DocumentReceiver = "DocumentReceiver";
			
			public const string DocumentRemarks = "DocumentRemarks";
			
			public const string ElementsToExport = "ElementsToExport";
			
			public const string ExportColumn = "ExportColumn";
			
			public const string FontSize = "FontSize";

			public const string FormatByCategories = "FormatByCategories";

			public const string Header = "Header";

			public const string ItemsDataToExport = "ItemsDataToExport";

			public const string LandscapeOrientation = "LandscapeOrientation";

			public const string OfferCodeColumn = "OfferCodeColumn";

			public const string PkwiuColumn = "PkwiuColumn";

			public const string PricesColumns = "PricesColumns";

			public const string PurchasePriceColumn = "PurchasePriceColumn";

			public const string Rate = "Rate";

			public const string SizeColumn = "SizeColumn";

			public const string Summary = "Summary";

			public const string SummaryInEuro = "SummaryInEuro";
		}
	}
}
