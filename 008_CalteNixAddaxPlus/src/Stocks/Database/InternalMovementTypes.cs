namespace CalteNix.Addax.Plus.Stocks.Database
{
    /// <summary>
    /// Subtypes of internal stock movement documents.
    /// </summary>
    static class InternalMovementTypes
    {
        /// <summary>
        /// Stock written off for internal use; the subtype the stock documents use for it.
        /// </summary>
        public const int InternalConsumption = 0;
    }
}
