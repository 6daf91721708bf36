/*
 * The same RegistryItem operations as IRegistryItemDao, but without the ISession argument, so the
 * session comes from the implementation rather than the caller.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IRegistryItemService
    {

        RegistryItem GetRegistryItemByStock(Stock stock);

        void SaveRegistryItem(RegistryItem item);

        void DeleteRegistryItem(RegistryItem item);

        IList<RegistryItem> GetStockForRegistryList(int year);

        IList<Document> GetDocumentsForNewItem();

        IList<RegistryItem> GetAllRegistryItems();
    }
}
