namespace CalteNix.Addax.PlantsManagement.Plants {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public class PlantsStrings {
        private static global::System.Resources.ResourceManager _resourceManager;
        private static object _internalSyncObject;
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        public PlantsStrings() {
        }
        
        public static object InternalSyncObject {
            get {
                if ((_internalSyncObject == null)) {
                    global::System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    bool lockTaken = false;
                    try {
                        global::System.Threading.Monitor.Enter(PlantsStrings.InternalSyncObject, ref lockTaken);
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.PlantsManagement.Plants.PlantsStrings", typeof(PlantsStrings).Assembly));
                        }
                    }
                    finally {
                        if (lockTaken) { global::System.Threading.Monitor.Exit(PlantsStrings.InternalSyncObject); }
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        public class ResourceNames {
            
            public const string AddNextPlant = "AddNextPlant";
            
            public const string AddPictures = "AddPictures";
            
            public const string AddPlant = "AddPlant";
            
            public const string Column = "Column";
            
            public const string CopyPlant = "CopyPlant";
            
            public const string Creeping = "Creeping";
            
            public const string DeletePlant = "DeletePlant";
            
            public const string Export = "Export";
            
            public const string Filter = "Filter";
            
            public const string Hanging = "Hanging";
            
            public const string InverselyConical = "InverselyConical";
            
            public const string Irregular = "Irregular";
            
            public const string NarrowConical = "NarrowConical";
            
            public const string PlantsCatalogue = "PlantsCatalogue";
            
            public const string Rambling = "Rambling";
            
            public const string Round = "Round";
            
            public const string WideConical = "WideConical";
            
            public const string WrongPlantShapeExceptionMessage = "WrongPlantShapeExceptionMessage";
            
            public const string WrongPlantTypeExceptionMessage = "WrongPlantTypeExceptionMessage";
        }
        
        public static string AddNextPlant {
            get {
                return ResourceManager.GetString("AddNextPlant", _resourceCulture);
            }
        }
        
        public static string AddPictures {
            get {
                return ResourceManager.GetString("AddPictures", _resourceCulture);
            }
        }
        
        public static string AddPlant {
            get {
                return ResourceManager.GetString("AddPlant", _resourceCulture);
            }
        }
        
        public static string Column {
            get {
                return ResourceManager.GetString("Column", _resourceCulture);
            }
        }
        
        public static string CopyPlant {
            get {
                return ResourceManager.GetString("CopyPlant", _resourceCulture);
            }
        }
        
        public static string Creeping {
            get {
                return ResourceManager.GetString("Creeping", _resourceCulture);
            }
        }
        
        public static string DeletePlant {
            get {
                return ResourceManager.GetString("DeletePlant", _resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", _resourceCulture);
            }
        }

        public static string Filter
        {
            get
            {
                return ResourceManager.GetString("Filter", _resourceCulture);
            }
        }

        public static string Hanging {
            get {
                return ResourceManager.GetString("Hanging", _resourceCulture);
            }
        }
        
        public static string InverselyConical {
            get {
                return ResourceManager.GetString("InverselyConical", _resourceCulture);
            }
        }
        
        public static string Irregular {
            get {
                return ResourceManager.GetString("Irregular", _resourceCulture);
            }
        }
        
        public static string NarrowConical {
            get {
                return ResourceManager.GetString("NarrowConical", _resourceCulture);
            }
        }
        
        public static string PlantsCatalogue {
            get {
                return ResourceManager.GetString("PlantsCatalogue", _resourceCulture);
            }
        }
        
        public static string Rambling {
            get {
                return ResourceManager.GetString("Rambling", _resourceCulture);
            }
        }
        
        public static string Round {
            get {
                return ResourceManager.GetString("Round", _resourceCulture);
            }
        }
        
        public static string WideConical {
            get {
                return ResourceManager.GetString("WideConical", _resourceCulture);
            }
        }
        
        public static string WrongPlantShapeExceptionMessage {
            get {
                return ResourceManager.GetString("WrongPlantShapeExceptionMessage", _resourceCulture);
            }
        }
        
        public static string WrongPlantTypeExceptionMessage {
            get {
                return ResourceManager.GetString("WrongPlantTypeExceptionMessage", _resourceCulture);
            }
        }
    }
}
