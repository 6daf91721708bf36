using System.Runtime.Serialization;

namespace CalteNix.AddaxServerApplication
{
    /// <summary>
    /// The kind of entity a change notice is about.
    /// </summary>
    [DataContract]
    public enum EntityTypes
    {
        [EnumMember]
        OtherEntity,
        [EnumMember]
        Contractor,
        [EnumMember]
        Document,
        [EnumMember]
        Product,
        [EnumMember]
        OfferItem,
        [EnumMember]
        Stock,
        [EnumMember]
        StockModification
    }
}
