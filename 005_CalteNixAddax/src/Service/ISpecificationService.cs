using System;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    /// <summary>
    /// Adds specification deletion, with a Boolean result, to the base document service.
    /// </summary>
    public interface ISpecificationService : IBaseDocumentService
    {
        Boolean DeleteSpecification(Document selectedEntity);
    }
}
