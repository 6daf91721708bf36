/*
 * Handles client-order documents on top of BaseDocumentService. Creation, numbering and both list
 * queries delegate to the base class with the ClientOrder type, while DeleteOrder removes a stored
 * order inside one session and transaction. Deletion also lowers the document counter by one when
 * the removed order carries the last issued number, so that number can be handed out again.
 */
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Service;
using CalteNix.Addax.Entities;
using System.Collections.Generic;
using System.Linq;

using CalteNix.Addax.Database;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;

using NHibernate;


namespace CalteNix.Addax.Documents.Database
{
    class ClientOrderService : BaseDocumentService, IClientOrderService
    {

        public ClientOrderService(ISessionFactory sessionFactory, IPaymentDao paymentDao, IBaseDocumentsDao billDao, ICounterDao counterDao, AdditionalDocumentAction additionalDocumentAction)
            : base(sessionFactory, paymentDao, billDao, counterDao,additionalDocumentAction)
		{

		}

        public override Document CreateNew()
        {
            var res = base.CreateNew();
            res.DocumentType = (int)DocumentTypes.ClientOrder;
            return res;
        }

        public override ulong GetNextNumber()
        {
            return GetNextNumber(DocumentTypes.ClientOrder);
        }

        public override IList<Document> GetDocuments()
        {
            var docs = GetDocuments(DocumentTypes.ClientOrder).ToList();
            return docs;
        }

        public override IList<Document> GetDocumentsByContractor(Contractor contractor)
        {
            return GetDocumentsByContractor(contractor, DocumentTypes.ClientOrder);
        }


        public bool DeleteOrder(Document selectedEntity)
        {
            // Anything other than a client order is rejected with an error message and false,
            // before any session is opened.
            if (selectedEntity.DocumentType != (int)DocumentTypes.ClientOrder)
            {
                InteractionHelper.ShowErrorMessage("Wybrany dokument nie jest zamówieniem."); return false;
            }
            using (var session = NewSession())
            {
                using (var tr = session.BeginTransaction())
                {

                    // The order is reloaded inside this session, and a null Id becomes 0.
                    var document = baseDocumentsDao.GetById(selectedEntity.Id.GetValueOrDefault(), session,true);

                    var counterValue =
                        counterDao.GetLastDocumentNumber((DocumentTypes)document.DocumentType,document.DocumentSubtype,session);
                    // Only the newest number is given back: if the last document number is 7,
                    // deleting order 7 lowers the counter's current value by one, while deleting
                    // order 5 leaves it unchanged.
                    if (counterValue == document.DocumentNumber)
                        counterDao.SetCurrentValue(DocumentHelpers.GetCounterNumber((DocumentTypes)selectedEntity.DocumentType, selectedEntity.DocumentSubtype),
                            counterDao.GetCurrentValue(DocumentHelpers.GetCounterNumber((DocumentTypes)selectedEntity.DocumentType, selectedEntity.DocumentSubtype), session) - 1, session);
                    baseDocumentsDao.Delete(document, session);

                    // The counter change and the delete take effect together here, and an
                    // exception before this point leaves the transaction uncommitted when it is
                    // disposed.
                    tr.Commit();
                }
            }
            return true;
        }
    }
}
