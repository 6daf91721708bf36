/*
 * Checks that InvoiceService.GetDocumentsFromMonth asks IBaseDocumentsDao for the given month
 * under the invoice document type, with 0 as the second argument, and returns the DAO's list
 * unchanged. The factory hands out a mocked session.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Plus.Invoices.Database;
using Moq;
using NHibernate;
using NUnit.Framework;

namespace CalteNix.Tests.Plus
{
    /// <summary>
    /// The invoices of a month (JPK, the sales summary) are read under the type the invoice
    /// editors save them with.
    /// </summary>
    [TestFixture]
    public class InvoiceServiceTests
    {
        [Test]
        public void MonthsInvoicesAreReadUnderTheInvoiceType()
        {
            var factory = new Mock<ISessionFactory>();
            factory.Setup(f => f.OpenSession()).Returns(new Mock<ISession>().Object);
            var documentsDao = new Mock<IBaseDocumentsDao>();
            var month = new DateTime(2024, 3, 1);
            var invoice = new Document { DocumentType = (int)DocumentTypes.Invoice };
            // The setup matches only the invoice type; a call with any other type or month gets
            // Moq's default value, and the equality check fails.
            documentsDao.Setup(dao => dao.GetDocumentsFromMonth((int)DocumentTypes.Invoice, 0, month, It.IsAny<ISession>()))
                .Returns(new List<Document> { invoice });

            var service = new InvoiceService(factory.Object, null, documentsDao.Object, null, null);

            Assert.That(service.GetDocumentsFromMonth(month), Is.EqualTo(new[] { invoice }));
        }
    }
}
