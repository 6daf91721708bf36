using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using System.Resources;
using System.Reflection.Emit;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Plus.Stocks 
{
    using System;
    
    
    /// <summary>
    ///   Strongly-typed and parameterized string resources.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "3.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class StockStrings
    {

        private static System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        public StockStrings()
        {
        }

        /// <summary>
        ///   Returns the object used to synchronize creation of the ResourceManager.
        /// </summary>
        public static object InternalSyncObject
        {
            get
            {
                if ((StockStrings._internalSyncObject == null))
                {
                    object temp = new object();
                    System.Threading.Interlocked.CompareExchange(ref StockStrings._internalSyncObject, temp, null);
                }

                return StockStrings._internalSyncObject;
            }
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (StockStrings._resourceManager == null)
                {
                    global::System.Threading.Monitor.Enter(StockStrings.InternalSyncObject);
                    try
                    {
                        if (StockStrings._resourceManager == null)
                        {
                            System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Plus.Stocks.StockStrings", typeof(StockStrings).Assembly));
                        }
                    }
                    finally
                    {
                        global::System.Threading.Monitor.Exit(StockStrings.InternalSyncObject);
                    }
                }

                return StockStrings._resourceManager;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture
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
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String AddNewRegistryItem
        {
            get
            {
                return StockStrings.ResourceManager.GetString("AddNewRegistryItem", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String CountryCode
        {
            get
            {
                return StockStrings.ResourceManager.GetString("CountryCode", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String CreateOrderSummary
        {
            get
            {
                return StockStrings.ResourceManager.GetString("CreateOrderSummary", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String DocumentsAndRegistryItems
        {
            get
            {
                return StockStrings.ResourceManager.GetString("DocumentsAndRegistryItems", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String EditOrderHelpers
        {
            get
            {
                return StockStrings.ResourceManager.GetString("EditOrderHelpers", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String FinishStocktaking
        {
            get
            {
                return StockStrings.ResourceManager.GetString("FinishStocktaking", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String LowQuantity
        {
            get
            {
                return StockStrings.ResourceManager.GetString("LowQuantity", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String MakeStocktaking
        {
            get
            {
                return StockStrings.ResourceManager.GetString("MakeStocktaking", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String MinimalQuantity
        {
            get
            {
                return StockStrings.ResourceManager.GetString("MinimalQuantity", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String OptimalQuantity
        {
            get
            {
                return StockStrings.ResourceManager.GetString("OptimalQuantity", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String Quantity
        {
            get
            {
                return StockStrings.ResourceManager.GetString("Quantity", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String QuantityAvailable
        {
            get
            {
                return StockStrings.ResourceManager.GetString("QuantityAvailable", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String RegistryItem
        {
            get
            {
                return StockStrings.ResourceManager.GetString("RegistryItem", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String SaveChanges
        {
            get
            {
                return StockStrings.ResourceManager.GetString("SaveChanges", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String ShowSoldPositions
        {
            get
            {
                return StockStrings.ResourceManager.GetString("ShowSoldPositions", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String SourceContractorCode
        {
            get
            {
                return StockStrings.ResourceManager.GetString("SourceContractorCode", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String SourceContractorName
        {
            get
            {
                return StockStrings.ResourceManager.GetString("SourceContractorName", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String SourceCountryCode
        {
            get
            {
                return StockStrings.ResourceManager.GetString("SourceCountryCode", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String SourceQuantity
        {
            get
            {
                return StockStrings.ResourceManager.GetString("SourceQuantity", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String SourceSerialNumber
        {
            get
            {
                return StockStrings.ResourceManager.GetString("SourceSerialNumber", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String Stock
        {
            get
            {
                return StockStrings.ResourceManager.GetString("Stock", StockStrings._resourceCulture);
            }
        }
        
        /// <summary>
        ///   Returns the formatted resource string.
        /// </summary>
        public static global::System.String StocksOffersProducts
        {
            get
            {
                return StockStrings.ResourceManager.GetString("StocksOffersProducts", StockStrings._resourceCulture);
            }
        }
        

        public class ResourceNames
        {
            public const string AddNewRegistryItem = "AddNewRegistryItem";
            public const string CountryCode = "CountryCode";
            public const string CreateOrderSummary = "CreateOrderSummary";
            public const string DocumentsAndRegistryItems = "DocumentsAndRegistryItems";
            public const string EditOrderHelpers = "EditOrderHelpers";
            public const string FinishStocktaking = "FinishStocktaking";
            public const string LowQuantity = "LowQuantity";
            public const string MakeStocktaking = "MakeStocktaking";
            public const string MinimalQuantity = "MinimalQuantity";
            public const string OptimalQuantity = "OptimalQuantity";
            public const string Quantity = "Quantity";
            public const string QuantityAvailable = "QuantityAvailable";
            public const string RegistryItem = "RegistryItem";
            public const string SaveChanges = "SaveChanges";
            public const string ShowSoldPositions = "ShowSoldPositions";
            public const string SourceContractorCode = "SourceContractorCode";
            public const string SourceContractorName = "SourceContractorName";
            public const string SourceCountryCode = "SourceCountryCode";
            public const string SourceQuantity = "SourceQuantity";
            public const string SourceSerialNumber = "SourceSerialNumber";
            public const string Stock = "Stock";
            public const string StocksOffersProducts = "StocksOffersProducts";
        }


    }
}
