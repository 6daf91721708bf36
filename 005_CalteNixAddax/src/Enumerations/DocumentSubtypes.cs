namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Document subtypes shared by several document types; int constants because subtypes are
    /// stored and passed on as plain numbers.
    /// </summary>
    public static class DocumentSubtypes
    {
        public const int None = 0;
        public const int ProFormaBill = 1;
    }
}
