/*
 * Declares contractor reads, by NIP or id, as lists or as NIP strings, plus save and update. Each
 * call runs in the caller's session, so lookups and writes can share one transaction.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Contractor data access; every call runs in the session the caller supplies.
    /// </summary>
    public interface IContractorDao
    {
        IList<Contractor> GetContractors(ISession session);

        IList<string> GetContractorsNip(ISession session);

        /// <summary>
        /// Despite the name, only the active match is asked for here.
        /// </summary>
        Contractor GetActiveContractorByNip(string nipText, ISession session);

        void SaveContractor(Contractor contractor, ISession session);

        void UpdateContractor(Contractor contractor, ISession session);

        Contractor GetContractorById(ulong id, ISession session);

        IList<Contractor> GetAllContractors(ISession session);

        /// <summary>
        /// Takes a contractor that may come from another session and returns its counterpart in
        /// this one.
        /// </summary>
        Contractor GetSameContractor(Contractor source, ISession session);
    }
}
