using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalteNix.Addax.Contractors.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Products.Database;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using NHibernate;

namespace CalteNix.Addax.Backups
{
    /// <summary>
    /// Backup import of the products. A backup product is the same product as a present one when
    /// the names agree; it is new when no present product has its name and modified when it
    /// differs from the present one. What the modules keep beside a product (the plants'
    /// pictures) is carried over by their AdditionalActions.
    /// </summary>
    public class ImportProducts : IModuleImportHandler
    {
        private readonly IEnumerable<AdditionalAction> additionalActions;
        private List<Product> newProducts;
        private List<Product> modifiedProducts;
        private IList<Product> listOfPresentProducts;

        /// <summary>
        /// The picture folder of the backup; null when the backup has no pictures.
        /// </summary>
        public string ImagesPath { get; set; }

        public ImportProducts(IEnumerable<AdditionalAction> additionalActions)
        {
            this.additionalActions = additionalActions;
        }

        public void AddSummaryItems(IList<ImportSummary> summaryItems, IList<ImportGroup> itemsGroups, ISessionFactory customSessionFactory)
        {
            var productDao = new ProductDao();
            using (ISession customSession = customSessionFactory.OpenSession())
            {
                using (ISession session = DatabaseFunc.SessionFactory.OpenSession())
                {
                    var productsFromFile = productDao.GetProductList(customSession);
                    // Deleted products count too, so a product deleted here is not imported twice.
                    listOfPresentProducts = productDao.GetProductList(session, true);

                    newProducts = productsFromFile.Where(p => !listOfPresentProducts.Any(c => c.ProductName == p.ProductName)).ToList();
                    modifiedProducts = productsFromFile.Where(p => listOfPresentProducts.Any(c => c.ProductName == p.ProductName)
                                                                   && !listOfPresentProducts.First(c => c.ProductName == p.ProductName).BusinessEquals(p)).ToList();

                    // The suppliers and what the modules need are read while the sessions are open;
                    // the import runs later in another session of the working database.
                    foreach (var product in newProducts.Concat(modifiedProducts))
                    {
                        NHibernateUtil.Initialize(product.Supplier);
                        foreach (var action in additionalActions)
                            action.PerformInit(product, customSession);
                    }
                    foreach (var product in modifiedProducts)
                        foreach (var action in additionalActions)
                            action.PerformInit(listOfPresentProducts.First(c => c.ProductName == product.ProductName), session);
                }
            }

            summaryItems.Add(new ImportSummary
                                 {
                                     ObjectsName = BackupStrings.ResourceManager.GetString("Products", ApplicationContext.CurrentCulture),
                                     NewAmount = (ulong)newProducts.Count,
                                     ModifiedAmount = (ulong)modifiedProducts.Count,
                                     ObjectType = typeof(Product)
                                 });
        }

        /// <summary>
        /// AddSummaryItems must run first, because it fills the lists this method imports. The
        /// contractors must be imported before, as the suppliers are looked up among them.
        /// </summary>
        public void PerformImport(ImportGroup selectedGroup, bool importAll, bool importNew, bool importModified, BackgroundWorker backgroundWorker)
        {
            if (selectedGroup.GroupType != ImportGroup.ImportGroupType.Products &&
                selectedGroup.GroupType != ImportGroup.ImportGroupType.All) return;

            using (ISession session = DatabaseFunc.SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        var productDao = new ProductDao();
                        var contractorDao = new ContractorDao();
                        if (importModified | importAll)
                        {
                            int counter = 1;
                            foreach (var product in modifiedProducts)
                            {
                                backgroundWorker.ReportProgress(30, string.Format("Import zmienionych produktów ({0}/{1})", counter, modifiedProducts.Count));
                                var presentProduct = listOfPresentProducts.First(c => c.ProductName == product.ProductName);
                                var oldPictures = presentProduct is Plant ? ((Plant)presentProduct).Pictures : null;
                                presentProduct.CopyValuesFrom(product);
                                presentProduct.Supplier = contractorDao.GetSameContractor(product.Supplier, session);
                                productDao.SaveProduct(presentProduct, session);
                                foreach (var action in additionalActions)
                                    action.PerformAction(presentProduct, oldPictures, ImagesPath, session);
                                counter++;
                            }
                        }

                        if (importNew | importAll)
                        {
                            int counter = 1;
                            foreach (var product in newProducts)
                            {
                                backgroundWorker.ReportProgress(35, string.Format("Import nowych produktów ({0}/{1})", counter, newProducts.Count));
                                // Clearing Id makes the save an insert.
                                product.Id = null;
                                product.Supplier = contractorDao.GetSameContractor(product.Supplier, session);
                                productDao.SaveProduct(product, session);
                                foreach (var action in additionalActions)
                                    action.PerformAction(product, null, ImagesPath, session);
                                counter++;
                            }
                        }

                        transaction.Commit();
                        foreach (var action in additionalActions)
                            action.OnCommit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        foreach (var action in additionalActions)
                            action.OnRollback();
                        throw;
                    }
                }
            }
        }
    }
}
