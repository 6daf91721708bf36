namespace CalteNix.Addax.Service
{
    /// <summary>
    /// Correction document service.
    /// </summary>
    public interface ICorrectionService : IBaseDocumentService
    {
    }
}
