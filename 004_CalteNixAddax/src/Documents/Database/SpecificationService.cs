/*
 * Handles specification documents on top of BaseDocumentService. Creation, numbering and both list
 * queries delegate to the base class with the Specification type. DeleteSpecification removes a
 * stored specification inside one session and transaction. When the removed document holds the
 * last number issued by its counter, the counter is lowered by one so that number is reused by the
 * next specification.
 */
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using System.Collections.Generic;

using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;

using NHibernate;

namespace CalteNix.Addax.Documents.Database
{
    class SpecificationService : BaseDocumentService, ISpecificationService
    {
        public SpecificationService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao billDao,
            ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, billDao, counterDao,additionalDocumentAction)
        {

        }

        public override Document CreateNew()
        {
            var res = base.CreateNew();
            res.DocumentType = (int)DocumentTypes.Specification;
            return res;
        }

        public override ulong GetNextNumber()
        {
            return GetNextNumber(DocumentTypes.Specification);
        }

        public override IList<Document> GetDocuments()
        {
            var docs = GetDocuments(DocumentTypes.Specification).ToList();
            return docs;
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            return GetDocumentsByContractor(contractor, DocumentTypes.Specification);
        }


        public bool DeleteSpecification(Document selectedEntity)
        {
            // Any other document type is rejected with an error message and false, before a
            // session is opened.
            if (selectedEntity.DocumentType != (int) DocumentTypes.Specification)
            {
                InteractionHelper.ShowErrorMessage("Wybrany dokument nie jest specyfikacją."); return false;
            }
            using (var session = NewSession())
            {
                using (var tr = session.BeginTransaction())
                {
                    // The specification is reloaded inside the new session, and a null Id becomes
                    // 0.
                    var document = baseDocumentsDao.GetById(selectedEntity.Id.GetValueOrDefault(), session, true);

                    var counterValue =
                        counterDao.GetLastDocumentNumber((DocumentTypes)document.DocumentType, document.DocumentSubtype, session);
                    // With a last document number of 12, deleting specification 12 decrements the
                    // counter's current value, while deleting specification 9 leaves the counter
                    // untouched.
                    if (counterValue == document.DocumentNumber)
                        counterDao.SetCurrentValue(DocumentHelpers.GetCounterNumber((DocumentTypes)selectedEntity.DocumentType, selectedEntity.DocumentSubtype),
                            counterDao.GetCurrentValue(DocumentHelpers.GetCounterNumber((DocumentTypes)selectedEntity.DocumentType, selectedEntity.DocumentSubtype), session) - 1, session);
                    baseDocumentsDao.Delete(document, session);


                    // The counter update and the delete are committed together, and an exception
                    // before this point leaves the transaction uncommitted when it is disposed.
                    tr.Commit();
                }
            }
            
            return true;
        }
    }
}
