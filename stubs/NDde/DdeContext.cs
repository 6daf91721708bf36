// Stand-in for NDde's DdeContext, the object a DdeClient runs its conversations in. Nothing is
// held here, so disposing it frees nothing.
using System;

namespace NDde.Client
{
    public class DdeContext : IDisposable
    {
        public void Dispose()
        {
        }
    }
}
