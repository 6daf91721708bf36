using System;
using System.Collections;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using CalteNix.Addax.Documents.Database;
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
        private class RowsSession : RealProxy
        {
            private readonly IList rows;

            public RowsSession(Type type, IList rows) : base(type)
            {
                this.rows = rows;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var result = call.MethodName == "List" ? rows : new RowsSession(typeof(ISQLQuery), rows).GetTransparentProxy();
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        private static ISession Session(params object[] row)
        {
            return (ISession)new RowsSession(typeof(ISession), new ArrayList { row }).GetTransparentProxy();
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
