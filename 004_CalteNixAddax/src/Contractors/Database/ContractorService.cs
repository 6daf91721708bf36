/*
 * Wraps each ContractorDao call in its own short NHibernate session from NewSession, so callers
 * never handle sessions. Read methods return their entities after the session has been disposed,
 * so those entities are detached. Every write runs inside a transaction that is committed only
 * after the DAO call returns. SaveUpdateContractors is the one method that groups two writes, an
 * insert and an update, in a single transaction.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using System.Collections.Generic;
using CalteNix.Addax.Database;
using NHibernate;

namespace CalteNix.Addax.Contractors.Database
{
    class ContractorService : ServiceBase, 
        IContractorService
    {
        private readonly IContractorDao contractorDao;

        public ContractorService(ISessionFactory sessionFactory, IContractorDao contractorDao) 
            : base (sessionFactory)
        {
            this.contractorDao = contractorDao;
        }
        public IList<Contractor> GetContractors()
        {
            using(var session = NewSession())
            {
                return contractorDao.GetContractors(session);
            }
        }

        public IList<string> GetContractorsNip()
        {
            using (var session = NewSession())
            {
                return contractorDao.GetContractorsNip(session);
            }
        }

        public Contractor GetActiveContractorByNip(string nipText)
        {
            // A null or empty NIP returns null without opening a session, so a blank NIP never
            // matches an existing contractor.
            if (string.IsNullOrEmpty(nipText)) return null;
            using (var session = NewSession())
            {
                return contractorDao.GetActiveContractorByNip(nipText, session);
            }
        }

        public void SaveContractor(Contractor contractor)
        {
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    contractorDao.SaveContractor(contractor, session);
                    // Commit is reached only when the DAO call returned; if it throws, the
                    // transaction is disposed uncommitted and rolled back.
                    tx.Commit();
                }
            }
        }

        public void UpdateContractor(Contractor contractor)
        {
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    contractorDao.UpdateContractor(contractor,session);
                    tx.Commit();
                }
            }

        }

        public Contractor GetContractorById(ulong id)
        {
            using (var session = NewSession())
            {
                return contractorDao.GetContractorById(id, session);
            }
        }

        public void SaveUpdateContractors(Contractor currentEntity, Contractor activeClient)
        {
            using (var session = NewSession())
            {
                using (var tx = session.BeginTransaction())
                {
                    // Both writes share one transaction, so the new row and the update of the
                    // other row are committed together or not at all. ContractorEditorViewModel
                    // uses this to insert edited data and archive the replaced record.
                    contractorDao.SaveContractor(currentEntity, session);
                    contractorDao.UpdateContractor(activeClient, session);
                    tx.Commit();
                }
            }
        }


        public IList<Contractor> GetAllContractors()
        {
            using (var session = NewSession())
            {
                return contractorDao.GetAllContractors(session);
            }
        }
    }
}
