using System.Collections;
using CalteNix.Addax.Documents.Database;
using Moq;
using NHibernate;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The documents summaries turn the rows of their SQL queries into numbers. The session hands
    /// back the rows Firebird gives (COUNT is a 64-bit integer in dialect 3) for whatever query is
    /// asked, since there is no database here.
    /// </summary>
    [TestFixture]
    public class DocumentDaoTests
    {
        private static ISession Session(params object[] row)
        {
            var query = new Mock<ISQLQuery>();
            query.Setup(q => q.List()).Returns(new ArrayList { row });
            var session = new Mock<ISession>();
            session.Setup(s => s.CreateSQLQuery(It.IsAny<string>())).Returns(query.Object);
            return session.Object;
        }

        [Test]
        public void SummariesReadTheDocumentCountAsANumber()
        {
            var annual = new DocumentDao().AnnuallyDocumentSummary(1, 0, Session((short)2024, 3L, 100m, 20m, 80m));
            var contractors = new DocumentDao().AnnuallyDocumentsContractorsSummary(2024, 1, 0, Session("Firma", 3L, 100m, 20m, 80m));

            Assert.That(annual[0][1], Is.EqualTo(3m));
            Assert.That(contractors[0][1], Is.EqualTo(3m));
        }
    }
}
