/*
 * Lists the ways a payment can be made or recorded. Each member carries a LocalizedDescription
 * that names EnumerationStrings and a key spelled as the enum name, an underscore and the member
 * name.
 */
namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// No values are given, so Cash is 0 and CasualSell is 9. Inserting or reordering members
    /// renumbers every member after the change.
    /// </summary>
    public enum PaymentTypes
    {
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_Cash")]
        Cash,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_MoneyTransfer")]
        MoneyTransfer,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_Card")]
        Card,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_PrePaid")]
        PrePaid,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_Bon")]
        Bon,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_Other")]
        Other,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_None")]
        None,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_LeftToPay")]
        LeftToPay,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_Internal")]
        Internal,
        [LocalizedDescription(typeof(EnumerationStrings), "PaymentTypes_CasualSell")]
        CasualSell
    }
}
