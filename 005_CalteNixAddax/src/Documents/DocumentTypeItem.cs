using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Documents.Entities
{
    /// <summary>
    /// One choice of document kind in the editors: type and subtype with the text shown for them
    /// </summary>
    public class DocumentTypeItem
    {
        public string DisplayString { get; set; }

        public DocumentTypes DocumentType { get; set; }

        public int DocumentSubtype { get; set; }

        public override string ToString()
        {
            return DisplayString;
        }
    }
}
