using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Product data access; every call runs in the session the caller supplies.
    /// </summary>
    public interface IProductDao
    {
        Product GetProductById(ulong id, ISession session);

        void SaveProduct(Product item, ISession session);

        IList<Product> GetProductList(ISession session, bool deletedAsWell = false);

        void DeleteProduct(ulong id, ISession session);

        Product GetProductByName(string name, ISession session);

        bool CodeExist(string code, ISession session);

        Product GetProductByCode(string code, ISession session);
    }
}
