// Stand-in for NDde's DdeException, the exception a failed DDE operation raises.
using System;

namespace NDde
{
    public class DdeException : Exception
    {
        public DdeException(string message) : base(message)
        {
        }
    }
}
