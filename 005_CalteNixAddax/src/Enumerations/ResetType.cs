/*
 * How often a counter restarts, numbered from 1, so default(ResetType), which is 0, matches no
 * member.
 */
namespace CalteNix.Addax.Enumerations
{
    public enum ResetType
    {
        [LocalizedDescription(typeof(EnumerationStrings), "ResetType_Annually")]
        Annually = 1,
        [LocalizedDescription(typeof(EnumerationStrings), "ResetType_Monthly")]
        Monthly = 2,
        [LocalizedDescription(typeof(EnumerationStrings), "ResetType_Never")]
        Never = 3
    }
}
