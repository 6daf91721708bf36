/*
 * Declares through the EntityMap base which Contractor properties are mapped, with one Map call
 * per property, and returns the sequence name CONTRACTOR_ID_SEQ from getSeqName. The type is
 * mapped in its text form, ContractorTypeAsString, which is what ContractorDao compares against
 * enum names.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Contractors.Entities
{
    public class ContractorMapping : EntityMap<Contractor>
    {
        public ContractorMapping()
        {
            Map(c => c.Name);
            Map(c => c.Nip);
            Map(c => c.Email);
            Map(c => c.Telephone1);
            Map(c => c.Telephone2);
            Map(c => c.Country);
            Map(c => c.City);
            Map(c => c.PostCode);
            Map(c => c.Street);
            Map(c => c.Discount);
            Map(c => c.ContractorTypeAsString);
            Map(c => c.ContactPersonName);
            Map(c => c.BankAccount);
            Map(c => c.WebPage);
            Map(c => c.RegonNumber);
            Map(c => c.ContactStreet);
            Map(c => c.ContactPostCode);
            Map(c => c.ContactCity);
            Map(c => c.Remarks);
            Map(c => c.ContractorCode);
            Map(c=>c.CountryCode);

        }

        public override string getSeqName()
        {
            return "CONTRACTOR_ID_SEQ";
        }
    }
}
