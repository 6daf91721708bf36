namespace CalteNix.Addax.Contractors
{
    using System.Reflection;


  [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.7.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
  public class ClientStrings
  {
    private static global::System.Resources.ResourceManager _resourceManager;
    private static object _internalSyncObject;
    
    private static global::System.Globalization.CultureInfo _resourceCulture;

    public ClientStrings()
    {
    }

    public static object InternalSyncObject
    {
        get
        {
            if (_internalSyncObject == null)
            {
                System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
            }

            return _internalSyncObject;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if ((_resourceManager == null))
        {
            System.Threading.Monitor.Enter(InternalSyncObject);
            try
            {
                if ((_resourceManager == null))
                {
                    System.Threading.Interlocked.Exchange(ref _resourceManager, new global::System.Resources.ResourceManager("CalteNix.Addax.Contractors.ClientStrings", typeof(ClientStrings).Assembly));
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(InternalSyncObject);
            }
        }
        return _resourceManager;
      }
    }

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

    public static string AddContractor
    {
      get
      {
        return ResourceManager.GetString(@"AddContractor",_resourceCulture);
      }
    }

    public static string ClientAddress
    {
      get
      {
        return ResourceManager.GetString(@"ClientAddress",_resourceCulture);
      }
    }

    public static string Clients
    {
      get
      {
        return ResourceManager.GetString(@"Clients",_resourceCulture);
      }
    }

    public static string Contractors
    {
      get
      {
        return ResourceManager.GetString(@"Contractors",_resourceCulture);
      }
    }

    public static string ImportContractors
    {
      get
      {
        return ResourceManager.GetString(@"ImportContractors",_resourceCulture);
      }
    }

    public static string ImportDescription
    {
      get
      {
        return ResourceManager.GetString(@"ImportDescription",_resourceCulture);
      }
    }

    public static string NipChecksumWarning
    {
      get
      {
        return ResourceManager.GetString(@"NipChecksumWarning",_resourceCulture);
      }
    }

    public static string NipExistWarning
    {
      get
      {
        return ResourceManager.GetString(@"NipExistWarning",_resourceCulture);
      }
    }

    public static string NipFormatWarning
    {
      get
      {
        return ResourceManager.GetString(@"NipFormatWarning",_resourceCulture);
      }
    }

    public static string PreviewSample
    {
      get
      {
        return ResourceManager.GetString(@"PreviewSample",_resourceCulture);
      }
    }

    public static string ShowBills
    {
      get
      {
        return ResourceManager.GetString(@"ShowBills",_resourceCulture);
      }
    }

    public static string ShowInvoices
    {
      get
      {
        return ResourceManager.GetString(@"ShowInvoices",_resourceCulture);
      }
    }

    public static string ShowPayments
    {
      get
      {
        return ResourceManager.GetString(@"ShowPayments",_resourceCulture);
      }
    }

    public static string SkipFirstRow
    {
      get
      {
        return ResourceManager.GetString(@"SkipFirstRow",_resourceCulture);
      }
    }

    /// <summary>
    /// Supports a strongly-typed collection of string resource names
    /// in this context.
    /// </summary>
    public class ResourceNames
    {
              
      public const string AddContractor = @"AddContractor";
              
      public const string ClientAddress = @"ClientAddress";
              
      public const string Clients = @"Clients";
              
      public const string Contractors = @"Contractors";
              
      public const string ImportContractors = @"ImportContractors";
              
      public const string ImportDescription = @"ImportDescription";
              
      public const string NipChecksumWarning = @"NipChecksumWarning";
              
      public const string NipExistWarning = @"NipExistWarning";
              
      public const string NipFormatWarning = @"NipFormatWarning";
              
      public const string PreviewSample = @"PreviewSample";
              
      public const string ShowBills = @"ShowBills";
              
      public const string ShowInvoices = @"ShowInvoices";
              
      public const string ShowPayments = @"ShowPayments";
              
      public const string SkipFirstRow = @"SkipFirstRow";
      
    }
  }
}
