/*
 * VAT rate kinds. Each one is tagged with a LocalizedDescription key built from the enum name and
 * the member name.
 */
namespace CalteNix.Addax.Enumerations
{
    public enum VatRateTypes
    {
        /// <summary>
        /// Implicit numbering runs from VatFree at 0 to Vat23Perc at 5. The comma after the last
        /// member is allowed and adds nothing.
        /// </summary>
        [LocalizedDescription(typeof(EnumerationStrings), "VatRateTypes_VatFree")]
        VatFree,
        [LocalizedDescription(typeof(EnumerationStrings), "VatRateTypes_Var0Perc")]
        Var0Perc,
        [LocalizedDescription(typeof(EnumerationStrings), "VatRateTypes_Vat5Perc")]
        Vat5Perc,
        [LocalizedDescription(typeof(EnumerationStrings), "VatRateTypes_Vat7Perc")]
        Vat7Perc,
        [LocalizedDescription(typeof(EnumerationStrings), "VatRateTypes_Vat8Perc")]
        Vat8Perc,
        [LocalizedDescription(typeof(EnumerationStrings), "VatRateTypes_Vat23Perc")]
        Vat23Perc,
    }
}
