namespace CalteNix.Addax.Service
{
    /// <summary>
    /// Bill service; the bill list also holds goods deliveries of the bill subtype.
    /// </summary>
    public interface IBillService : IBaseDocumentService
    {
    }
}
