namespace CalteNix.Addax.PlantsManagement.Printing {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class LabelsStrings {
        
        private static global::System.Resources.ResourceManager _resourceManager;

        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;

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
                if ((_resourceManager == null)) {
                    global::System.Threading.Monitor.Enter(InternalSyncObject);
                    try {
                        if ((_resourceManager == null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.PlantsManagement.Printing.LabelsStrings", typeof(LabelsStrings).Assembly));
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
        
        public static string Labels {
            get {
                return ResourceManager.GetString("Labels", _resourceCulture);
            }
        }
        
        public static string OverwritePageProjectQuestion {
            get {
                return ResourceManager.GetString("OverwritePageProjectQuestion", _resourceCulture);
            }
        }


        
        
        public class ResourceNames {
            
            public const string Labels = "Labels";
            
            public const string OverwritePageProjectQuestion = "OverwritePageProjectQuestion";
        }
    }
}
