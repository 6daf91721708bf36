/*
 * Data access for RegistryItem records. Every call takes an NHibernate ISession from the caller,
 * so the caller supplies the session and owns its lifetime and any transaction around it.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Plus.Database
{
    public interface IRegistryItemDao
    {

        RegistryItem GetRegistryItemByStock(Stock stock, ISession session);

        void SaveRegistryItem(RegistryItem item, ISession session);

        void DeleteRegistryItem(RegistryItem item, ISession session);

        IList<RegistryItem> GetStockForRegistryList(int year, ISession session);

        IList<Document> GetDocumentsForNewItem(ISession session);

        IList<RegistryItem> GetAllRegistryItems(ISession session);
    }
}
