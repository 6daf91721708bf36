/*
 * Contractor queries and saves for the service layer. Unlike the Dao interfaces, these methods
 * take no session parameter.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IContractorService
    {
        IList<Contractor> GetContractors();

        IList<String> GetContractorsNip();

        /// <summary>
        /// Takes the Nip as text, and GetContractorsNip returns a list of such strings.
        /// </summary>
        Contractor GetActiveContractorByNip(String nipText);

        void SaveContractor(Contractor contractor);

        void UpdateContractor(Contractor contractor);

        Contractor GetContractorById(ulong id);

        void SaveUpdateContractors(Contractor currentEntity, Contractor activeClient);

        IList<Contractor> GetAllContractors();
    }
}
