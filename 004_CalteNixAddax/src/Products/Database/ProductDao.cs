/*
 * Reads and writes Product rows through an NHibernate session that the caller supplies, so the
 * caller owns the session's lifetime and any transaction. Deletion is soft: the row stays and its
 * ActiveStatus becomes -1. The default list and both code lookups return only rows with
 * ActiveStatus above zero, while the id and name lookups also return deleted rows.
 */
using System.Linq;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Database;
using NHibernate;

namespace CalteNix.Addax.Products.Database
{
    class ProductDao : IProductDao
    {
        public Product GetProductById(ulong id, ISession session)
        {
            // Supplier is loaded eagerly with the product, so it can still be read after the
            // caller disposes the session.
            Product product = session.QueryOver<Product>()
            .Where(pl => pl.Id == id)
            .Fetch(rec => rec.Supplier).Eager
            .SingleOrDefault<Product>();

            return product;
        }

        public void SaveProduct(Product item, ISession session)
        {
            session.SaveOrUpdate(item);
        }

        public IList<Product> GetProductList(ISession session, bool deletedAsWell = false)
        {
            IList<Product> transactionItems;
            // Passing true also returns rows whose ActiveStatus is zero or below, which includes
            // soft-deleted products.
            if (deletedAsWell)
            {
                transactionItems = session.QueryOver<Product>().List();
            }
            else
                transactionItems = session.QueryOver<Product>().Where(pl => pl.ActiveStatus > 0).List();

            return transactionItems;
        }

        public void DeleteProduct(ulong id, ISession session)
        {
            var record = session.Get<Product>(id);

            if (record != null)
            {
                // The row stays in the table with status -1, which hides it from the active-only
                // queries; an unknown id does nothing.
                record.ActiveStatus = -1;
                session.SaveOrUpdate(record);
            }
        }

        public Product GetProductByName(string name, ISession session)
        {
            // The name is compared exactly as stored, and the service passes it already encrypted.
            Product item = session.QueryOver<Product>()
                .Where(pl => pl.ProductName == name)
                .SingleOrDefault<Product>();

            return item;
        }

        public bool CodeExist(string code, ISession session)
        {
            // Assumes at most one active product per code, since NHibernate's SingleOrDefault
            // throws when more than one row matches.
            return session.QueryOver<Product>()
                .Where(pl => pl.Code == code && pl.ActiveStatus > 0)
                .SingleOrDefault<Product>() != null;
        }

        public Product GetProductByCode(string code, ISession session)
        {
            // Unlike CodeExist, this takes the first of any number of active matches.
            Product item = session.QueryOver<Product>()
                .Where(pl => pl.Code == code && pl.ActiveStatus > 0)
                .List().FirstOrDefault();

            return item;
        }
    }
}
