/*
 * Builds the correction service by its full type name from the assembly that holds
 * ICorrectionService, passing mocks for the session factory and the DAOs. The payment DAO reports
 * 100 already paid in cash against source document 5. It also captures the document handed to
 * SavePayment, so the test can read what the service recorded when it saves a correction that pays
 * 120.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Service;
using Moq;
using NHibernate;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// Saving a correction records what it pays beyond its source document, with the session and
    /// the DAOs stood in for. A new document reads the signed-in user, so this needs WPF types.
    /// </summary>
    [TestFixture, Category("Wpf")]
    public class CorrectionPaymentsTests
    {
        [Test]
        public void CashRecordHoldsTheDifferenceAndTheRunningTotalIncludingIt()
        {
            var session = new Mock<ISession>();
            // A mock transaction lets the service begin and finish its transaction without a
            // database.
            session.Setup(s => s.BeginTransaction()).Returns(Mock.Of<ITransaction>());
            var factory = new Mock<ISessionFactory>();
            factory.Setup(f => f.OpenSession()).Returns(session.Object);
            var payments = new Mock<IPaymentDao>();
            // The id 5 must match SourceDocument.Id below, or this setup is not used.
            payments.Setup(p => p.GetPaymentsByDocumentId(5, It.IsAny<ISession>()))
                .Returns(new List<Document> { new Document { PaymentType = PaymentTypes.Cash, PaidValue = 100m } });
            Document saved = null;
            payments.Setup(p => p.SavePayment(It.IsAny<Document>(), It.IsAny<ISession>())).Callback<Document, ISession>((d, s) => saved = d);
            var counters = new Mock<ICounterDao>();
            // Any counter request gets the same fixed number.
            counters.Setup(c => c.GetNextDocumentNumberAndMove(It.IsAny<DocumentTypes>(), It.IsAny<int>(), It.IsAny<ISession>())).Returns("KP/1/2026");
            // The constructor arguments must follow the service's parameter order: factory,
            // payment DAO, base documents DAO, counter DAO, then the additional action.
            var service = (BaseDocumentService)Activator.CreateInstance(typeof(ICorrectionService).Assembly.GetType("CalteNix.Addax.Documents.Database.CorrectionService"),
                factory.Object, payments.Object, Mock.Of<IBaseDocumentsDao>(), counters.Object, new AdditionalDocumentAction());
            var correction = new Document
            {
                DocumentType = (int)DocumentTypes.CorrectionInvoice, TotalValue = 120m,
                SourceDocument = new Document { Id = 5 }, Documents = new List<Document>()
            };
            // The correction's only payment is 120 in cash, equal to its total.
            correction.PaymentsValues = new List<PossiblePaymentValue> { new PossiblePaymentValue { PaymentType = PaymentTypes.Cash, PaymentValue = 120m, OwningDocument = correction } };

            service.Save(correction);

            // 120 now − 100 already paid = 20 recorded as the new payment, and its running total
            // is 100 + 20 = 120.
            Assert.That(saved.PaidValue, Is.EqualTo(20m));
            Assert.That(saved.TotalPaidValue, Is.EqualTo(120m));
        }
    }
}
