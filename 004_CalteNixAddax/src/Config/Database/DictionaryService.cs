/*
 * Gives the dictionary DAO a new session for each call. Reads use a plain session, and writes run
 * in one transaction that is committed after all DAO calls, so nothing is committed if one of them
 * throws. SaveCategories also empties the sub-category dictionary of each removed category.
 */
using CalteNix.Addax.Database;
using CalteNix.Addax.Service;
using NHibernate;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using System.Linq;

namespace CalteNix.Addax.Config.Database
{
    class DictionaryService : ServiceBase, IDictionaryService
    {
        private IDictionaryDao dictionaryDao;
        public DictionaryService(IDictionaryDao dictionaryDao,ISessionFactory sessionFactory)
            : base(sessionFactory)
        {
            this.dictionaryDao=dictionaryDao;
        }

        public IList<DictionaryField> GetDictionary(string name)
        {
            using (var session = NewSession())
            {
                // The list is returned after its session is disposed, so its entities are used
                // detached.
                return dictionaryDao.GetDictionary(name, session);
            }
        }
        public void SaveDictionary(IList<DictionaryField> dictionary, string name)
        {
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    dictionaryDao.SaveDictionary(dictionary, name, session);
                    tx.Commit();
                }
            }
        }
        public void SaveCategories(IList<DictionaryField> dictionary, string name)
        {
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    IList<DictionaryField> categoryElements = dictionaryDao.GetDictionary(name, session);
                    // A category counts as removed when no incoming field has the same ValueField.
                    // Its sub-categories are the dictionary named SubCategoriesOf_ plus that
                    // value, and saving the cleared list deletes all of its rows.
                    foreach (var element in categoryElements)
                    {
                        if (!dictionary.Any(fi => fi.ValueField == element.ValueField))
                        {
                            var subCategories = dictionaryDao.GetDictionary("SubCategoriesOf_" + element.ValueField, session);
                            if (subCategories.Count > 0)
                                subCategories.Clear();
                            dictionaryDao.SaveDictionary(subCategories, "SubCategoriesOf_" + element.ValueField, session);
                        }
                    }
                    // The category list itself is saved last, in the same transaction.
                    dictionaryDao.SaveDictionary(dictionary, name, session);
                    tx.Commit();
                }
            }
        }
    }
}
