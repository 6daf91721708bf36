using System.Windows.Controls;

namespace CalteNix.Addax.InnerClasses
{
    /// <summary>
    /// Extension point that lets a plug-in supply the document control shown in the
    /// contractor's documents browser. The base program has none.
    /// </summary>
    public class AdditionalViewAction
    {
        public virtual Control CreateInvoiceControl()
        {
            return null;
        }
    }
}
