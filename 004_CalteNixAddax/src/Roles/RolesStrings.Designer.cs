namespace CalteNix.Addax.Roles {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana za pomocą klasy StronglyTypedResourceBuilderEx
    // za pomocą narzędzia, takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, należy zedytować plik RolesStrings_pl.resx, a następnie ponownie uruchomić narzędzie ResGen
    // z opcją /str lub ponownie utworzyć projekt programu Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx","2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public class RolesStrings {
        private static global::System.Resources.ResourceManager _resourceManager;

        private static object _internalSyncObject;

        private static global::System.Globalization.CultureInfo _resourceCulture;

        /// <summary>
        ///   Initializes a new instance of the RolesStrings class.
        /// </summary>
        public RolesStrings() {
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
                            global::System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Roles.RolesStrings", typeof(RolesStrings).Assembly));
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
        
        /// <summary>
        ///   Looks up a localized string similar to Uprawnienia:.
        /// </summary>
        public static string AccesibleRoles {
            get {
                return ResourceManager.GetString(@"AccesibleRoles", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Dodaj uprawnienia.
        /// </summary>
        public static string AddRole {
            get {
                return ResourceManager.GetString(@"AddRole", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Przypisz uprawnienia.
        /// </summary>
        public static string AssignRole {
            get {
                return ResourceManager.GetString(@"AssignRole", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń uprawnienia.
        /// </summary>
        public static string DeleteRole {
            get {
                return ResourceManager.GetString(@"DeleteRole", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Edytuj uprawnienia.
        /// </summary>
        public static string EditRole {
            get {
                return ResourceManager.GetString(@"EditRole", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Nazwa uprawnień:.
        /// </summary>
        public static string RoleName {
            get {
                return ResourceManager.GetString(@"RoleName", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Wpisana nazwa uprawnień istnieje już w bazie danych.
        /// </summary>
        public static string RoleNameExistWarning {
            get {
                return ResourceManager.GetString(@"RoleNameExistWarning", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Należy wpisać nazwę uprawnień.
        /// </summary>
        public static string RoleNameRequiredWarning {
            get {
                return ResourceManager.GetString(@"RoleNameRequiredWarning", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Uprawnienie przypisane do użytkowników.
        /// </summary>
        public static string RoleUsedMessage {
            get {
                return ResourceManager.GetString(@"RoleUsedMessage", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Lista uprawnień:.
        /// </summary>
        public static string UserRoles {
            get {
                return ResourceManager.GetString(@"UserRoles", _resourceCulture);
            }
        } 
        
        /// <summary>
        ///   Looks up a localized string similar to Wycofaj uprawnienia.
        /// </summary>
        public static string WithdrawRole {
            get {
                return ResourceManager.GetString(@"WithdrawRole", _resourceCulture);
            }
        } 
        
        public class ResourceNames {
            
            public const string AccesibleRoles = @"AccesibleRoles";
            
            public const string AddRole = @"AddRole";
            
            public const string AssignRole = @"AssignRole";
            
            public const string DeleteRole = @"DeleteRole";
            
            public const string EditRole = @"EditRole";
            
            public const string RoleName = @"RoleName";
            
            public const string RoleNameExistWarning = @"RoleNameExistWarning";
            
            public const string RoleNameRequiredWarning = @"RoleNameRequiredWarning";
            
            public const string RoleUsedMessage = @"RoleUsedMessage";
            
            public const string UserRoles = @"UserRoles";
            
            public const string WithdrawRole = @"WithdrawRole";
        }
    }
}
