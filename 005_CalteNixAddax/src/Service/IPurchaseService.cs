/*
 * Purchase documents: the base operations plus a lookup of the open order for a contractor.
 */
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IPurchaseService: IBaseDocumentService
    {
        Document GetOpenOrderForContractor(Contractor documentReceiverContractor);
    }
}
