/*
 * Provides one shared Contractor record for the owner of the business, typed as a manager and
 * created once when PersonalData is first used.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Additional
{
    public static class PersonalData
    {

        /// <summary>
        /// Any Contractor member not set in this initializer keeps whatever default the Contractor
        /// type gives it.
        /// </summary>
        public static readonly Contractor OwnerContractor = new Contractor
        {
            Id = 1,
            Name = "Example Studio Jan Nowak",
            Nip = "0000000000",
            Street  = "Przykladowa 1",
            City = "Miasto",
            PostCode = "00-000",
            WebPage = "www.studio.example",
            Email = "office@studio.example",
            Remarks = "PL0000000000",
            RegonNumber = "000000000",
            BankAccount = "00 0000 0000 0000 0000 0000 0000",
            ContractorType = ContractorTypes.Manager
        };

    }
}
