/*
 * Reports a fixed application name through the IApplicationVersion interface.
 */
using CalteNix.Addax.InnerClasses;

namespace CalteNix.Addax.Plus.Security
{
	class ApplicationVersionPlus : IApplicationVersion
	{
		#region IApplicationVersion Members

		public string Name
		{
			get { return "CalteNixAddaxPlus"; }
		}

		#endregion
	}
}
