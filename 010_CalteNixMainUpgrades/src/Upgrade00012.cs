/*
 * Inserts the owner's own contractor record with fixed ID 1, taking every field from the
 * statically imported OwnerContractor, and then moves CONTRACTOR_ID_SEQ to 100.
 */
using static CalteNix.Addax.Additional.PersonalData;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;

namespace CalteNix.MainUpgrades
{
    [UpgradeClass(Enabled = true, UpgradeNumber = 12)]
    public class Upgrade00012:MainUpgradeBase
    {
        public override void Execute(ISession session)
        {
            // Every column is listed, so the DISCOUNT and COUNTRY defaults from upgrade 1 do not
            // apply and a null value is stored as NULL; since NIP is NOT NULL, a null
            // OwnerContractor.Nip makes the insert fail.
            session.CreateSQLQuery(@"INSERT INTO contractor (name, nip, email, telephone1, telephone2, country,
city, post_code, street, discount, contractor_type_as_string, contact_person_name, bank_account, web_page, regon_number,
contact_street, contact_post_code, contact_city, Id) VALUES (:name, :nip, :email, :telephone1, :telephone2, :country, :city, :postCode, :street, :discount, :contractorType, :contactPersonName, :bankAccount, :webPage, :regonNumber,
:contactStreet, :contactPostCode, :contactCity, 1)")
                .SetParameter("name", OwnerContractor.Name)
                .SetParameter("nip", OwnerContractor.Nip)
                .SetParameter("email", OwnerContractor.Email)
                .SetParameter("telephone1", OwnerContractor.Telephone1)
                .SetParameter("telephone2", OwnerContractor.Telephone2)
                .SetParameter("country", OwnerContractor.Country)
                .SetParameter("city", OwnerContractor.City)
                .SetParameter("postCode", OwnerContractor.PostCode)
                .SetParameter("street", OwnerContractor.Street)
                .SetParameter("discount", OwnerContractor.Discount)
                .SetParameter("contractorType", OwnerContractor.ContractorTypeAsString)
                .SetParameter("contactPersonName", OwnerContractor.ContactPersonName)
                .SetParameter("bankAccount", OwnerContractor.BankAccount)
                .SetParameter("webPage", OwnerContractor.WebPage)
                .SetParameter("regonNumber", OwnerContractor.RegonNumber)
                .SetParameter("contactStreet", OwnerContractor.ContactStreet)
                .SetParameter("contactPostCode", OwnerContractor.ContactPostCode)
                .SetParameter("contactCity", OwnerContractor.ContactCity)
                .UniqueResult();
            // Setting the generator to 100 keeps generated IDs clear of the hand-set ID 1; with an
            // increment of one the next generated ID is 101, so IDs 2 to 100 are not produced by
            // the generator.
            session.CreateSQLQuery(@"SET GENERATOR CONTRACTOR_ID_SEQ TO 100")
                .UniqueResult();
        }
    }
}
