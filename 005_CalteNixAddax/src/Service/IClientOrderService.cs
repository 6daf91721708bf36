/*
 * Client order documents: the base operations plus DeleteOrder, which returns a Boolean.
 */
using System;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IClientOrderService : IBaseDocumentService
    {
        Boolean DeleteOrder(Document selectedEntity);
    }
}
