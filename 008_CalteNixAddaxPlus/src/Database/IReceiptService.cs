using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Plus.Database
{
    /// <summary>
    /// Receipt service; adds the receipt printed last on the fiscal printer.
    /// </summary>
    public interface IReceiptService : IBaseDocumentService
    {
        Document GetLastPrintedReceipt();
    }
}
