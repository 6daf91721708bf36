/*
 * Exposes counter operations to callers that hold no session: each method opens its own session
 * and passes it to the counter DAO. The two setters commit their change in a transaction. The
 * readers run without one, so any in-memory reset made while reading is not committed here.
 * GetNextDocumentNumber only previews a number, and LastDocumentNumber shows the stored value
 * minus one.
 */
using CalteNix.Addax.Database;
using CalteNix.Addax.Service;
using CalteNix.Addax.Enumerations;
using NHibernate;

namespace CalteNix.Addax.Documents.Database
{
    public class CounterService : ServiceBase, ICounterService
    {
        private ICounterDao counterDao;

        public CounterService(ICounterDao counterDao, ISessionFactory sessionFactory)
            : base(sessionFactory) 
        {
            this.counterDao = counterDao;
        }

        public ulong GetCurrentValue(int counterNumber)
        {
            using (ISession session = NewSession())
            {
                return counterDao.GetCurrentValue(counterNumber, session);
            }
        }

        public string LastDocumentNumber(DocumentTypes documentType, int documentSubtype)
        {
            using (ISession session = NewSession())
            {
                return counterDao.GetLastDocumentNumber(documentType, documentSubtype, session);
            }
        }        

        /// <summary>
        /// The DAO also moves the reset date, so the new value survives until the next period
        /// starts.
        /// </summary>
        public void SetCurrentValue(int counterNumber, ulong newValue)
        {
            using (ISession session = NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    counterDao.SetCurrentValue(counterNumber, newValue, session);
                    transaction.Commit();
                }
            }
        }

        public ResetType GetCurrentType(int counterNumber)
        {
            using (ISession session = NewSession())
            {
                return counterDao.GetCurrentType(counterNumber, session);
            }
        }

        public void SetCurrentType(int counterNumber, ResetType newValue)
        {
            using (ISession session = NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    counterDao.SetCurrentType(counterNumber, newValue, session);
                    transaction.Commit();
                }
            }
        }


        /// <summary>
        /// Preview only: the counter is not advanced, so the number can still change before a
        /// document is saved.
        /// </summary>
        public string GetNextDocumentNumber(DocumentTypes documentType, int documentSubtype)
        {
            using (ISession session = NewSession())
            {
                return counterDao.GetNextDocumentNumber(documentType, documentSubtype, session);
            }
        }
    }
}
