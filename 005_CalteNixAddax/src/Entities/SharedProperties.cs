namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// Settings the whole program shares, taken from the configuration when it loads or is saved
    /// </summary>
    public static class SharedProperties
    {
        /// <summary>
        /// Whether prices are entered as gross prices (OfferItems/GrossPriceInput)
        /// </summary>
        public static bool UseGrossPrices { get; set; }
    }
}
