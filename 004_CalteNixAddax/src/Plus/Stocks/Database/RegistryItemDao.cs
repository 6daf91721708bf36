/*
 * NHibernate queries over registry items, each of which ties a Stock to a DocumentPosition, plus
 * lookups of stocks by product name and of documents of certain types. Every method works in the
 * ISession it is given and leaves flushing and transactions to the caller. The read methods that
 * return registry items load each item's OfferItem. When its product is flagged as a plant, they
 * replace that product with the Plant entity loaded by the same Id.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Plus.Database;
using NHibernate;

namespace CalteNix.Addax.Plus.Stocks.Database
{
    public class RegistryItemDao:IRegistryItemDao
    {
        public RegistryItem GetRegistryItemByStock(Stock stock, ISession session)
        {
            // Eagerly joins the Stock and the document behind the position. SingleOrDefault yields
            // null when the stock has no item and throws if more than one item matches.
            var item = session.QueryOver<RegistryItem>().Where(ri => ri.Stock == stock)
                                .Fetch(pl => pl.Stock)
                                .Eager.Fetch(pl => pl.DocumentPosition.Document)
                                .Eager.SingleOrDefault();
            // As in the lists below, a plant's product is swapped for its Plant entity.
            if (item != null)
            {
                // Forces the OfferItem to load so that its Product can be read and replaced here
                // rather than on first access.
                NHibernate.NHibernateUtil.Initialize(item.Stock.OfferItem);
                if (item.Stock.OfferItem.Product.IsPlant > 0)
                    item.Stock.OfferItem.Product = session.Get<Plant>(item.Stock.OfferItem.Product.Id);
            }
            return item;
        }

        public void SaveRegistryItem(RegistryItem item, ISession session)
        {
            // An existing item with the same Stock and DocumentPosition blocks the save, so a
            // duplicate is silently ignored rather than stored twice.
            var i = session.QueryOver<RegistryItem>().Where(ri => ri.Stock == item.Stock && ri.DocumentPosition == item.DocumentPosition).SingleOrDefault();
            if(i == null)
                session.SaveOrUpdate(item);
        }

        public void DeleteRegistryItem(RegistryItem item, ISession session)
        {
            session.Delete(item);
        }

        public IList<RegistryItem> GetStockForRegistryList(int year, ISession session)
        {
            // Filters on the document's CreationTime from 1 January 00:00:01 to 31 December
            // 23:59:59 of the given year, with both bounds inclusive. Only Stock is fetched
            // eagerly.
            var itemList = session.QueryOver<RegistryItem>()
                                    .JoinQueryOver<DocumentPosition>(st => st.DocumentPosition).JoinQueryOver<Document>(doc => doc.Document)
                                        .Where(doc => doc.CreationTime >= new System.DateTime(year, 1, 1, 0, 0, 1) && doc.CreationTime <= new System.DateTime(year, 12, 31, 23, 59, 59))
                                            .Fetch(p => p.Stock)
                                             .Eager.List();
            foreach(var item in itemList)
            {
                NHibernate.NHibernateUtil.Initialize(item.Stock.OfferItem);
                if(item.Stock.OfferItem.Product.IsPlant > 0)
                    item.Stock.OfferItem.Product = session.Get<Plant>(item.Stock.OfferItem.Product.Id);
            }
            return itemList;
        }

        public IList<RegistryItem> GetAllRegistryItems(ISession session)
        {
            var itemList = session.QueryOver<RegistryItem>()
                                    .JoinQueryOver<DocumentPosition>(st => st.DocumentPosition).JoinQueryOver<Document>(doc => doc.Document)
                                        .Fetch(p => p.Stock)
                                             .Eager.List();
            foreach(var item in itemList)
            {
                NHibernate.NHibernateUtil.Initialize(item.Stock.OfferItem);
                if(item.Stock.OfferItem.Product.IsPlant > 0)
                    item.Stock.OfferItem.Product = session.Get<Plant>(item.Stock.OfferItem.Product.Id);
                // Unlike the year-filtered list, this also initializes each item's Document, so it
                // is loaded here rather than on first access.
                NHibernate.NHibernateUtil.Initialize(item.DocumentPosition.Document);
            }
            return itemList;
        }

        public bool Exist(RegistryItem item, ISession session)
        {
            // Uses the same Stock plus DocumentPosition match that SaveRegistryItem uses to detect
            // a duplicate.
            var i = session.QueryOver<RegistryItem>().Where(ri => ri.Stock == item.Stock && ri.DocumentPosition == item.DocumentPosition).SingleOrDefault();
            if(i == null)
                return false;
            return true;
        }

        
        public IList<Stock> GetStockByProduct(Product product, ISession session)
        {
            // Matches on ProductName rather than Id, so stocks of every product sharing that name
            // are returned.
            var stocks = session.QueryOver<Stock>()
                .JoinQueryOver(st => st.OfferItem)
                .JoinQueryOver(oi => oi.Product)
                .Where(pr => pr.ProductName == product.ProductName)
                .Fetch(pl => pl.OfferItem)
                .Eager.Fetch(pl => pl.OfferItem.Product)
                .Eager.List();

            return stocks;
        }

        public IList<Document> GetDocumentsForNewItem(ISession session)
        {
            // Restricts the result to three document type codes. Both contractors and the position
            // collection are fetched in the same query.
            var docs = session.QueryOver<Document>()
                .Where(doc => doc.DocumentType == 20 ||
                              doc.DocumentType == 23 ||
                              doc.DocumentType == 25)
                .Fetch(doc => doc.ReceiverContractor)
                .Eager.Fetch(doc=> doc.SourceContractor)
                .Eager.Fetch(doc=> doc.Positions)
                .Eager.List();

            return docs;
        }
        
    }
}
