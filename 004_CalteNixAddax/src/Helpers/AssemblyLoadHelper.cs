using System.IO;
using System.Reflection;
using log4net;

namespace CalteNix.Addax.Helpers
{

	/// <summary>
	/// Reflection-only's purpose is to avoid loading the IL of a Type or Method in
	/// an Assembly, so that you can load its "shell" like the MethodSignature or a
	/// Type's Constructors without side-effects. Reflection-only allows to avoid
	/// JIT-locking content that we don't need, it also allows to load an Assembly
	/// built for another CPU Architecture (we can't execute its IL then but we can
	/// inspect it).
	/// However there are a few practical issues with loading Assemblies into a
	/// reflection-only context :
	/// - If you create a System.Reflection.Assembly with LoadFile() and then attempt
	///   to create a System.Type from the file using Assembly.GetType, you'll get an
	///   InvalidOperationException: "This operation is invalid in the Reflection-
	///   only context of an Assembly loaded from a file".
	/// - If you create a System.Reflection.Assembly with Load() you'll get an
	///   Assembly resolution that is loaded as reflection-only.
	/// This means that we're going to have to keep track of reflection-only
	/// Assemblies throughout our code when we need to use a regular Assembly.
	/// </summary>
	public static class AssemblyLoadHelper
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(AssemblyLoadHelper));

		/// <summary>
		/// Returns null instead of throwing when the file cannot be loaded. The exception goes only
		/// to the log, so callers must check the result for null.
		/// </summary>
		public static Assembly SafeReflectionOnlyLoadAssembly(string fileName)
		{
			Assembly assembly = null;
			try
			{
				assembly = Assembly.ReflectionOnlyLoadFrom(fileName);
			}
			catch (System.Exception ex)
			{
				log.Error("Failed to load assembly reflection", ex);
			}
			return assembly;
		}


		/// <summary>
		/// Replaces a reflection-only assembly with the same assembly loaded by full name into the
		/// execution context, so its types can be created. An assembly that is already executable
		/// is left as it is. A null argument throws, because ReflectionOnly is read first.
		/// </summary>
		public static void LoadIfIsReflectionOnly(ref Assembly assembly)
		{
			if (assembly.ReflectionOnly)
			{
				assembly = Assembly.Load(assembly.GetName());
			}
		}

        /// <summary>
        /// Manifest resource names carry the assembly's simple name as a prefix. For example,
        /// "Report.xml" in assembly CalteNix.Addax is looked up as "CalteNix.Addax.Report.xml". The
        /// result is null when no such resource exists.
        /// </summary>
        public static Stream GetResource(this Assembly assembly, string resourceName)
        {
            Stream stream = assembly.GetManifestResourceStream(
                string.Format("{0}.{1}", assembly.GetName().Name, resourceName));
            return stream;
        }

	}

	/// <summary>
	/// This class uses the IDisposable pattern to automatically manage ReflectionOnly assembly loading.
	/// 
	/// Example usage:
	///    using(new ReflectionOnlyAssemblyResolver())
	///    {
	///        Assembly.ReflectionOnlyLoadFrom(@"somewhere\my.dll");
	///    }
	/// </summary>
	public class ReflectionOnlyAssemblyResolver : System.IDisposable
	{
		/// <summary>
		/// The handler is attached to the whole AppDomain and stays attached until Dispose runs, so
		/// the resolver should be used in a using block.
		/// </summary>
		public ReflectionOnlyAssemblyResolver()
		{
			System.AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += ReflectionOnlyResolveEventHandler;
		}
		public void Dispose()
		{
			System.AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= ReflectionOnlyResolveEventHandler;
		}

		/// <summary>
		/// Dependencies of reflection-only assemblies are not resolved automatically. Each
		/// requested one is loaded reflection-only by its display name.
		/// </summary>
		static System.Reflection.Assembly
		ReflectionOnlyResolveEventHandler(object sender, System.ResolveEventArgs args)
		{
			return System.Reflection.Assembly.ReflectionOnlyLoad(args.Name);
		}

	}

}
