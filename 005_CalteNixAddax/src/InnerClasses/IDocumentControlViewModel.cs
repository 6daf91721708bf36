/*
 * Exposes one read-write Contractor, ConstraintContractor, on a document control view model.
 */
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.InnerClasses
{
    public interface IDocumentControlViewModel
    {
        Contractor ConstraintContractor { get; set; }
    }
}
