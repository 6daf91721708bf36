using System;

namespace CalteNix.Addax
{
    /// <summary>
    /// An argument or a required value of it is not set.
    /// </summary>
    public class ArgumentEmptyException : ArgumentException
    {
        public ArgumentEmptyException(string paramName)
            : base(string.Format("Argument '{0}' is empty.", paramName), paramName)
        {
        }
    }
}
