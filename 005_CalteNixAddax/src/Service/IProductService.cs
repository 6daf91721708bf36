/*
 * Product lookups by id, name or code, plus save, delete by id, and Boolean existence checks for a
 * code or a name.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IProductService
    {
        Product GetProductById(ulong id);

        Product GetProductByName(String name);

        void SaveProduct(Product item);

        IList<Product> GetProductList();

        void DeleteProduct(ulong id);

        Boolean CodeExist(String code);

        Boolean NameExist(String productName);

        Product GetProductByCode(String productName);
    }
}
