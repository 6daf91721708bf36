using CalteNix.Addax.InnerClasses;

namespace CalteNix.Addax.Security
{
    internal class ApplicationVersion : IApplicationVersion
    {
        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        public string Name
        {
            get
            {
                // Fixed name, the same on every machine.
                return "CalteNixAddax";
            }
        }
    }
}
