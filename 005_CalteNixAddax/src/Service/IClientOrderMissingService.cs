/*
 * Adds DeleteOrder, which reports its result as a Boolean, to the base document operations.
 */
using System;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IClientOrderMissingService : IBaseDocumentService
    {
        Boolean DeleteOrder(Document selectedEntity);
    }
}
