namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Measure units; stored by name (MEASURE_UNIT_AS_STRING).
    /// </summary>
    public enum MeasureUnitTypes
    {
        [LocalizedDescription(typeof(EnumerationStrings), "MeasureUnitTypes_Piece")]
        Piece,
        [LocalizedDescription(typeof(EnumerationStrings), "MeasureUnitTypes_Ml")]
        Ml
    }
}
