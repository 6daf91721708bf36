/*
 * Imports documents from a second database, reached through the session factory passed to
 * AddSummaryItems, into the application database. AddSummaryItems must run first: it loads both
 * document sets, keys them by number, type and subtype, splits the external ones into new and
 * modified lists held in fields, and adds a count summary. PerformImport then runs ImportNew
 * and/or ImportModified, each in one transaction, and clears the fields. In both passes, documents
 * without a source document are written before those with one. Every document goes through
 * PrepareDocumentToSave, which maps its contractors and user onto rows of the target database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using log4net;
using CalteNix.Addax.Contractors.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using CalteNix.Addax.Users.Database;
using NHibernate;

namespace CalteNix.Addax.Backups
{
    public class ImportDocuments : IModuleImportHandler
    {
        /// <summary>
        /// Service bound to the external session factory; created anew on each AddSummaryItems
        /// call.
        /// </summary>
        private DocumentService documentCustomService;
        private readonly IDocumentService documentService;
        /// <summary>
        /// Filled by AddSummaryItems and read by PerformImport, which sets it to null afterwards,
        /// so each import needs a fresh AddSummaryItems call.
        /// </summary>
        private List<Document> modifiedDocuments;
        private List<Document> newDocuments;
        /// <summary>
        /// Documents already in the target database at the time AddSummaryItems ran; ImportModified
        /// updates these instances rather than the external ones.
        /// </summary>
        private IList<Document> listOfPresentDocuments;
        public ImportDocuments(IDocumentService documentService)
        {
            this.documentService = documentService;
        }

        public void AddSummaryItems(IList<ImportSummary> summaryItems, IList<ImportGroup> itemsGroups,
            ISessionFactory customSessionFactory)
        {
            documentCustomService = new DocumentService(customSessionFactory, new DocumentDao());
            var documentsFromFile = documentCustomService.GetAllDocuments();
            listOfPresentDocuments = documentService.GetAllDocuments();
            using (ISession customSession = customSessionFactory.OpenSession())
            {
                using (ISession session = DatabaseFunc.SessionFactory.OpenSession())
                {
                    foreach (var doc in documentsFromFile)
                    {
                        // Lock with LockMode.Read reattaches each loaded document to the open
                        // external session so the Initialize calls can load its lazy associations
                        // before that session is disposed.
                        customSession.Lock(doc, LockMode.Read);
                        NHibernate.NHibernateUtil.Initialize(doc.SourceContractor);
                        NHibernate.NHibernateUtil.Initialize(doc.SourceDocument);
                        NHibernate.NHibernateUtil.Initialize(doc.ReceiverContractor);
                        NHibernate.NHibernateUtil.Initialize(doc.Positions);
                    }

                    // Reattaches the target documents so their properties can be read during the
                    // comparisons below.
                    foreach (var doc in listOfPresentDocuments)
                        session.Lock(doc, LockMode.Read);
                    // A document is new when no target document has the same number, type and
                    // subtype. Ordering by Id fixes the insertion order within each pass.
                    newDocuments =
                        documentsFromFile.Where(
                            cont =>
                                !listOfPresentDocuments.Any(
                                    c => c.DocumentNumber.Equals(cont.DocumentNumber) && c.DocumentType.Equals(cont.DocumentType) && c.DocumentSubtype.Equals(cont.DocumentSubtype))).OrderBy(doc=>doc.Id).ToList();
                    // A document is modified when exactly one target document shares its key and
                    // BusinessEquals reports a difference; a match that is business-equal appears
                    // in neither list. SingleOrDefault throws if two target documents share the
                    // same key.
                    modifiedDocuments =
                        documentsFromFile.Where(
                            c =>
                                listOfPresentDocuments.SingleOrDefault(
                                    co =>
                                        co.DocumentNumber.Equals(c.DocumentNumber) && c.DocumentType.Equals(co.DocumentType)
                                        && c.DocumentSubtype.Equals(co.DocumentSubtype)) != null &&
                                !listOfPresentDocuments.SingleOrDefault(
                                    co =>
                                        co.DocumentNumber.Equals(c.DocumentNumber) && c.DocumentType.Equals(co.DocumentType)
                                        && c.DocumentSubtype.Equals(co.DocumentSubtype)).BusinessEquals(c)).OrderBy(doc=>doc.Id).ToList();
                    var dokumenty = new ImportSummary();
                    // The label comes from the resources in the current application culture.
                    dokumenty.ObjectsName = Backups.BackupStrings.ResourceManager.GetString("DocumentsType",Users.ApplicationContext.CurrentCulture);
                    dokumenty.NewAmount = (ulong) newDocuments.Count;
                    dokumenty.ModifiedAmount = (ulong) modifiedDocuments.Count;
                    dokumenty.ObjectType = typeof (Document);
                    summaryItems.Add(dokumenty);
                }
            }
        }

        public void PerformImport(ImportGroup selectedGroup, bool importAll, bool importNew, bool importModified,BackgroundWorker backgroundWorker)
        {
            // Groups other than documents, warehouse and new leave the method without importing or
            // clearing the fields.
            if (selectedGroup.GroupType != ImportGroup.ImportGroupType.DocumentsGroup &&
                selectedGroup.GroupType != ImportGroup.ImportGroupType.WarehouseGroup &&
                selectedGroup.GroupType != ImportGroup.ImportGroupType.New)
                return;
            
            // The non-short-circuit | gives the same result as || here; importAll switches on both
            // passes.
            if (importNew | importAll)
            {
                ImportNew(backgroundWorker);
            }
            if (importModified | importAll)
            {
                ImportModified(backgroundWorker);
            }
            listOfPresentDocuments = null;
            newDocuments = null;
            modifiedDocuments = null;
        }

        /// <summary>
        /// Applies each modified external document to its matching target document in one
        /// transaction; any exception rolls back all updates in this pass and is rethrown.
        /// </summary>
        private void ImportModified(BackgroundWorker backgroundWorker)
        {
            using (ISession session = DatabaseFunc.SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        var documentDao = new DocumentDao();
                        var contDao = new ContractorDao();
                        var userDao = new UserDao();
                        int counter = 1;
                        foreach (
                            var document in
                                modifiedDocuments.Where(d => d.SourceDocument == null))
                        {
                            // counter runs across both loops against the full
                            // modifiedDocuments.Count, so with 3 plain and 2 linked documents the
                            // messages go 1/5 to 5/5 while the percent changes from 60 to 65.
                            backgroundWorker.ReportProgress(60,
                                string.Format("Import zmienionych dokumentów ({0}/{1})", counter,
                                    modifiedDocuments.Count));
                            // Found by the same key used to classify the document, so Single
                            // succeeds for every document in modifiedDocuments.
                            var oldDocument = listOfPresentDocuments.Single(
                                co =>
                                    co.DocumentNumber.Equals(document.DocumentNumber) && document.DocumentType.Equals(co.DocumentType)
                                    && document.DocumentSubtype.Equals(co.DocumentSubtype));
                            oldDocument.CopyValuesFrom(document);
                            PrepareDocumentToSave(oldDocument, contDao, session, userDao);
                            documentDao.UpdateDocument(oldDocument, session);
                            // Flushing after each update writes it to the database before the next
                            // document is processed.
                            session.Flush();
                            counter++;
                        }
                        foreach (var document in
                            modifiedDocuments.Where(d => d.SourceDocument != null).OrderBy(d=>d.CreationTime))
                        {
                            backgroundWorker.ReportProgress(65,
                                string.Format("Import zmienionych dokumentów ({0}/{1})", counter,
                                    modifiedDocuments.Count));

                            var oldDocument = listOfPresentDocuments.Single(
                                     co =>
                                         co.DocumentNumber.Equals(document.DocumentNumber) && document.DocumentType.Equals(co.DocumentType)
                                         && document.DocumentSubtype.Equals(co.DocumentSubtype));
                            oldDocument.CopyValuesFrom(document);
                            PrepareDocumentToSave(oldDocument, contDao, session, userDao);
                            // The source is resolved by its unique key in the target session,
                            // because the external SourceDocument belongs to the other database.
                            var sourceDocument =
                                documentDao.GetDocumentByUnique(document.SourceDocument.DocumentNumber,document.SourceDocument.DocumentType,document.SourceDocument.DocumentSubtype,session);
                            // A missing source aborts the pass; the catch below rolls back every
                            // update already flushed.
                            if (sourceDocument == null)
                                throw new Exception("import nie znalazł dokumentu źródłowego" +
                                                    document.SourceDocument.DocumentNumber + ";dok:" +
                                                    document.DocumentNumber);
                            oldDocument.SourceDocument = sourceDocument;

                            documentDao.UpdateDocument(oldDocument, session);
                            counter++;
                            session.Flush();
                        }
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the new external documents themselves after PrepareDocumentToSave has remapped
        /// their references; any exception rolls back the whole pass.
        /// </summary>
        private void ImportNew(BackgroundWorker backgroundWorker)
        {
            using (ISession session = DatabaseFunc.SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        var documentDao = new DocumentDao();
                        var contDao = new ContractorDao();
                        var userDao = new UserDao();
                        int counter = 1;
                        foreach (var document in newDocuments.Where(d=>d.SourceDocument==null))
                        {
                            backgroundWorker.ReportProgress(70,
                                string.Format("Import nowych dokumentów ({0}/{1})", counter, newDocuments.Count));
                            PrepareDocumentToSave(document, contDao, session, userDao);
                            documentDao.InsertDocument(document,session);
                            counter++;
                        }

                        // Linked documents come last, oldest first, so a source created in the
                        // same batch already exists when GetDocumentByUnique looks it up.
                        foreach (var document in newDocuments.Where(d=>d.SourceDocument!=null).OrderBy(d=>d.CreationTime))
                        {
                            backgroundWorker.ReportProgress(75,
                                string.Format("Import nowych dokumentów ({0}/{1})", counter, newDocuments.Count));
                            PrepareDocumentToSave(document, contDao, session, userDao);
                            var sourceDocument =
                                documentDao.GetDocumentByUnique(document.SourceDocument.DocumentNumber, document.SourceDocument.DocumentType, document.SourceDocument.DocumentSubtype, session);
                            if (sourceDocument == null)
                                throw new Exception("import nie znalazł dokumentu źródłowego" +
                                                    document.SourceDocument.DocumentNumber + ";dok:" +
                                                    document.DocumentNumber);
                            document.SourceDocument = sourceDocument;
                            documentDao.InsertDocument(document, session);
                            counter++;
                        }
                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Rewires an external document for saving in the target session: positions become new
        /// rows, contractors and user are replaced by target-database matches, and a user without a
        /// match is created.
        /// </summary>
        private static void PrepareDocumentToSave(Document document, ContractorDao contrDao, ISession session,UserDao userDao)
        {
            // Replaces the collection loaded through the external session with a fresh one holding
            // the same position objects.
            document.Positions = new ObservableCollection<DocumentPosition>(document.Positions);
            foreach (var pos in document.Positions)
            {
                // A null Id makes each position save as a new row; stock, product and offer-item
                // links are dropped.
                pos.Id = null;
                pos.Stock = null;
                pos.Product = null;
                pos.OfferItemId = null;
            }
            document.Documents = null;
            // Null contractors on the document stay null; only a contractor that is present but
            // has no target match is treated as an error.
            var sourceContractor = contrDao.GetSameContractor(document.SourceContractor, session);
            var receiverContractor = contrDao.GetSameContractor(document.ReceiverContractor, session);
            // Shows the message and throws, which aborts the calling transaction; contractors must
            // be imported before documents.
            if (sourceContractor == null && document.SourceContractor != null)
            {
                InteractionHelper.ShowErrorMessage("import nie znalazł kontrahenta " + document.DocumentNumber + " ; " +
                                                   document.SourceContractor.Name +"\n Przed importem dokumentów zaimportuj kontrahentów i pozycje oferty");
                throw new Exception("import nie znalazł kontrahenta" + document.DocumentNumber + ";" +
                                    document.SourceContractor.Name);
            }
            if (receiverContractor == null && document.ReceiverContractor != null)
            {
                InteractionHelper.ShowErrorMessage("import nie znalazł kontrahenta" + document.DocumentNumber + ";" +
                                                   document.ReceiverContractor.Name +"\n Przed importem dokumentów zaimportuj kontrahentów i pozycje oferty");
                throw new Exception("import nie znalazł kontrahenta" + document.DocumentNumber + ";" +
                                    document.ReceiverContractor.Name);
            }
            document.SourceContractor = sourceContractor;
            document.ReceiverContractor = receiverContractor;
            // The user is matched on name, surname and login together; when this finds no one, the
            // user is saved as a new one.
            var user = userDao.GetByUnique(document.User.UserName,
                document.User.UserSurname,
                document.User.UserLogin,session);
            if (user == null)
            {
                // Clearing Id and roles makes the user save as a new record without the role links
                // it had in the external database.
                document.User.Id = null;
                document.User.UserRoles = null;
                // A login that is already taken gets a numeric suffix: if "abc" exists, "abc2" is
                // tried, then "abc3", and the first free one is used.
                if (userDao.GetUserByLogin(document.User.UserLogin, session) != null)
                {
                    int counter = 2;
                    while (userDao.GetUserByLogin(document.User.UserLogin + counter, session) != null)
                        counter++;
                    document.User.UserLogin = document.User.UserLogin + counter;
                }
                userDao.SaveUser(document.User, session);
            }
            else
            {
                document.User = user;
            }
        }

        static readonly ILog Log = LogManager.GetLogger(typeof(ImportDocuments));
    }
}
