/*
 * Wraps the product DAO and opens a new session for each call. Product names, and the Polish names
 * of plants, stay encrypted in the database but plain in memory: they are encrypted before writes
 * and name lookups, and decrypted on every product returned. Saving a new product reuses an
 * existing row with the same name instead of inserting a second one. When the VAT rate changes,
 * saving also recalculates the prices of offer items that use the product and publishes those
 * edits after the commit.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Database;
using CalteNix.Addax.Service;
using NHibernate;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Products.Database
{
    class ProductService : ServiceBase, IProductService
    {
        IProductDao productDao;
        public ProductService(ISessionFactory sessionFactory, IProductDao productDao) : base(sessionFactory)
        {
            this.productDao = productDao;
        }

        public Product GetProductById(ulong id)
        {
            // Names are decrypted only after the session is disposed, so the plain text is never
            // flushed back to the database.
            Product item;
            using (ISession session = NewSession())
            {
                item = productDao.GetProductById(id, session);
            }

            if (item == null) return null;
            
            item.ProductName = FileStreamEncryption.Decrypt(item.ProductName);
            // A product with IsPlant above zero is treated as a Plant, and only then is its second
            // name decrypted.
            if (item.IsPlant > 0)
            {
                var plant = item as PlantsManagement.Entities.Plant;
                plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
            }
            return item;
        }

        public Product GetProductByName(string name)
        {
            Product item;
            using (ISession session = NewSession())
            {
                // The name is encrypted first because the query compares it against the stored
                // encrypted text.
                item = productDao.GetProductByName(FileStreamEncryption.Encrypt(name), session);
            }

            if (item == null) return null;
            
            item.ProductName = FileStreamEncryption.Decrypt(item.ProductName);
            if (item.IsPlant > 0)
            {
                var plant = item as PlantsManagement.Entities.Plant;
                plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
            }
            return item;
        }

        public void SaveProduct(Product item)
        {
            // Encryption changes the caller's object in place; the last lines of this method
            // decrypt it again, so the caller gets readable names back.
            item.ProductName = FileStreamEncryption.Encrypt(item.ProductName);
            
            if (item.IsPlant > 0)
            {
                var plant = item as PlantsManagement.Entities.Plant;
                plant.PolishName = FileStreamEncryption.Encrypt(plant.PolishName);
            }
            
            if (item.Id == null)
                item.ActiveStatus = 1; //new record, so set the record as active before persist operation
            
            // The stored VAT rate is read in a separate session before the save, so the comparison
            // sees the database value and not the object being saved.
            bool vatChanged = false;
            if (!item.IsTransient)
            {
                Product previousData;
                using (ISession session = NewSession())
                {
                    previousData = session.QueryOver<Product>()
                        .Where(pl => pl.Id == item.Id.GetValueOrDefault())
                        .SingleOrDefault<Product>();
                    if (item.VatRate != previousData.VatRate) vatChanged = true;
                }
            }

            IList<OfferItem> offerItems = null;
            using (ISession session = NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {

                    //when product is a plant, it has product id always set, so we check if product with
                    //that name exists, to get product id
                    if (item.Id == null)
                    {
                        // item.ProductName is already encrypted here, so it matches the stored
                        // form. A same-named product, even a soft-deleted one, has its values
                        // overwritten and is reactivated. Its Id is then copied back, so the
                        // caller's object refers to that row.
                        Product existingProduct = productDao.GetProductByName(item.ProductName, session);
                        if (existingProduct != null)
                        {
                            existingProduct.CopyValuesFrom(item);
                            existingProduct.ActiveStatus = 1;
                            productDao.SaveProduct(existingProduct, session);
                            item.Id = existingProduct.Id;
                        }
                        else
                            productDao.SaveProduct(item, session);
                    }
                    else
                    {
                        productDao.SaveProduct(item, session);
                    }

                    //Our changes cause changes in offerItems, without the mapping hence we have to make adjustments by hand
                    //In this case (probably the only one) retail prices are derived from bulk prices,
                    //instead of base prices, hence this approach.
                    if (vatChanged)
                    {
                        // The offer items are found by product reference. Within this transaction
                        // they see the product as it stands after the save.
                        offerItems = session.QueryOver<OfferItem>().Where(ofit => ofit.Product == item).List();
                        foreach (var offerItem in offerItems)
                        {
                            // Assigning the saved product makes the recalculation use the new VAT
                            // rate.
                            offerItem.Product = item;
                            offerItem.RecalculateBulkPrices();
                            offerItem.RecalculateRetailPrices();
                            session.Update(offerItem);
                        }
                    }
                    // A single commit makes the product and its offer item price changes succeed
                    // or fail together.
                    transaction.Commit();
                }
            }
            // Edits are published only after Commit returns, so listeners and the server hear
            // about a change only once it has been committed.
            if (vatChanged)
            {
                foreach (var offerItem in offerItems)
                {
                    UpdatesNotifier.PublishEdit(offerItem, notifyServer: true);
                }
            }

            // Restores plain names on the caller's object after it has been persisted in encrypted
            // form.
            item.ProductName = FileStreamEncryption.Decrypt(item.ProductName);
            if (item.IsPlant > 0)
            {
                var plant = item as PlantsManagement.Entities.Plant;
                plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
            }
        }

        public IList<Product> GetProductList()
        {
            IList<Product> items;
            using (ISession session = NewSession())
            {
                // The DAO's default leaves deletedAsWell false, so only active products are
                // returned.
                items = productDao.GetProductList(session);
            }

            foreach (var item in items)
            {
                item.ProductName = FileStreamEncryption.Decrypt(item.ProductName);
                if (item.IsPlant > 0)
                {
                    var plant = item as PlantsManagement.Entities.Plant;
                    plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
                }
            }
            return items;
        }

        public void DeleteProduct(ulong id)
        {
            using (ISession session = NewSession())
            {
                using (var transaction = session.BeginTransaction())
                {
                    // The soft delete runs inside a transaction, so the status change is
                    // committed.
                    productDao.DeleteProduct(id, session);
                    transaction.Commit();
                }
            }
        }

        public bool CodeExist(string code)
        {
            using (ISession session = NewSession())
            {
                // Codes are passed as they are, because only names are stored encrypted.
                return productDao.CodeExist(code,session);
            }
        }

        public bool NameExist(string productName)
        {
            using (ISession session = NewSession())
            {
                // Soft-deleted products also count, because the DAO's name lookup does not filter
                // on ActiveStatus.
                return productDao.GetProductByName(FileStreamEncryption.Encrypt(productName),session) != null;
            }
        }

        public Product GetProductByCode(string code)
        {
            using (ISession session = NewSession())
            {
                // Returns the first active product with this code, or null.
                Product item = productDao.GetProductByCode(code, session);
                
                if (item == null) return null;

                item.ProductName = FileStreamEncryption.Decrypt(item.ProductName);
                if (item.IsPlant > 0)
                {
                    var plant = item as PlantsManagement.Entities.Plant;
                    plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
                }
                return item;
            }
        }
    }
}
