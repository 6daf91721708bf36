/*
 * Runs NHibernate QueryOver reads and save/update calls for Contractor rows on a session the
 * caller supplies, so opening sessions and committing stay with the caller. Contractor kinds are
 * filtered by comparing the stored type text with enum names. That keeps Archiwalny and
 * Polfabrykat rows out of the everyday lookups, while GetAllContractors and GetContractorById
 * still return them.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Database;
using CalteNix.Addax.Enumerations;
using NHibernate;

namespace CalteNix.Addax.Contractors.Database
{
    public class ContractorDao : IContractorDao
    {
        private const string ClientString = "Client";

        public IList<Contractor> GetContractors(ISession session)
        {
            // Rows whose type text is Archiwalny or Polfabrykat are left out; every other type is
            // returned.
            return session.QueryOver<Contractor>()
                .Where(cl => cl.ContractorTypeAsString != ContractorTypes.Archiwalny.ToString()
                             && cl.ContractorTypeAsString != ContractorTypes.Polfabrykat.ToString()
                       ).List();
        }

        public IList<string> GetContractorsNip(ISession session)
        {
            return session.QueryOver<Contractor>()
                .Where(cl =>cl.ContractorTypeAsString.Contains(ClientString))
                .Select(cli => cli.Nip).List<string>();
        }

        public Contractor GetActiveContractorByNip(string nipText, ISession session)
        {
            return session.QueryOver<Contractor>()
                .Where(cli => cli.Nip == nipText && cli.ContractorTypeAsString!=ContractorTypes.Archiwalny.ToString())
                .List().FirstOrDefault();
        }

        public void SaveContractor(Contractor contractor, ISession session)
        {
            session.Save(contractor);
        }

        public void UpdateContractor(Contractor contractor, ISession session)
        {
            session.Update(contractor);
        }

        public Contractor GetContractorById(ulong id, ISession session)
        {
            return session.QueryOver<Contractor>().Where(cont => cont.Id == id).SingleOrDefault();
        }

        public IList<Contractor> GetAllContractors(ISession session)
        {
            return session.QueryOver<Contractor>().List();
        }

        public Contractor GetSameContractor(Contractor source, ISession session)
        {
            // A null source returns null before any query runs.
            if (source == null)return null;
            // This changes the caller's object: a Polfabrykat source is switched to Archiwalny,
            // although the type takes no part in the match below.
            if (source.ContractorType == ContractorTypes.Polfabrykat)
                source.ContractorType = ContractorTypes.Archiwalny;
            // A match needs equality on every listed field; the type, the Id and the other mapped
            // fields, such as WebPage or Remarks, are not compared.
            var clis = session.QueryOver<Contractor>().
                Where(c=>c.BankAccount==source.BankAccount
                && c.Nip==source.Nip
                && c.Name==source.Name
                && c.City==source.City
                && c.Country==source.Country
                && c.ContactPersonName==source.ContactPersonName
                && c.Email==source.Email
                && c.PostCode==source.PostCode
                && c.Street==source.Street
                && c.Telephone1==source.Telephone1
                && c.Discount==source.Discount)
                .List();
                return clis.FirstOrDefault();
        }
    }
}
