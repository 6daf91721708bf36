/*
 * Lists the contractor kinds; each member is paired through LocalizedDescription with an
 * EnumerationStrings key made of the prefix ContractorTypes_ and its own member name.
 */
namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Contractor kinds; stored by name (CONTRACTOR_TYPE_AS_STRING), so the names must not change.
    /// </summary>
    public enum ContractorTypes
    {
        [LocalizedDescription(typeof(EnumerationStrings), "ContractorTypes_Klient")]
        Klient,
        [LocalizedDescription(typeof(EnumerationStrings), "ContractorTypes_Archiwalny")]
        Archiwalny,
        [LocalizedDescription(typeof(EnumerationStrings), "ContractorTypes_Historyczny")]
        Historyczny,
        [LocalizedDescription(typeof(EnumerationStrings), "ContractorTypes_Polfabrykat")]
        Polfabrykat,
        [LocalizedDescription(typeof(EnumerationStrings), "ContractorTypes_Znacznik")]
        Znacznik,
        [LocalizedDescription(typeof(EnumerationStrings), "ContractorTypes_Manager")]
        Manager,
        /// <summary>
        /// All is the last member, so its implicit value is 6, counting from Klient at 0.
        /// </summary>
        [LocalizedDescription(typeof(EnumerationStrings), "ContractorTypes_All")]
        All
    }
}
