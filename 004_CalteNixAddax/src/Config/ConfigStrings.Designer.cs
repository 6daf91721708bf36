namespace CalteNix.Addax.Config {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Written in the form of the generated resource classes beside it; the strings are in
    // ConfigStrings.resx.
    public class ConfigStrings {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static object _internalSyncObject;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        /// <summary>
        ///   Initializes a new instance of the ConfigStrings class.
        /// </summary>
        public ConfigStrings() {
        }

        /// <summary>
        ///   Returns the synchronization object used by this class.
        /// </summary>
        public static object InternalSyncObject {
            get {
                if ((_internalSyncObject == null))
                {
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
                if ((_resourceManager == null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if (_resourceManager == null)
                        {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Config.ConfigStrings", typeof(ConfigStrings).Assembly));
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
        
        public static string DoubleValueType {
            get {
                return ResourceManager.GetString(@"DoubleValueType", _resourceCulture);
            }
        }
        
        public static string LongValueType {
            get {
                return ResourceManager.GetString(@"LongValueType", _resourceCulture);
            }
        }
        
        public static string SimpleValueException {
            get {
                return ResourceManager.GetString(@"SimpleValueException", _resourceCulture);
            }
        }
        
        public static string StringValueType {
            get {
                return ResourceManager.GetString(@"StringValueType", _resourceCulture);
            }
        }
    }
}
