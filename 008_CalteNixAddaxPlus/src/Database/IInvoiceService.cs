using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Plus.Database
{
    /// <summary>
    /// Invoice service; adds the invoices of one month to the base document service.
    /// </summary>
    public interface IInvoiceService : IBaseDocumentService
    {
        IList<Document> GetDocumentsFromMonth(DateTime selectedDate);
    }
}
