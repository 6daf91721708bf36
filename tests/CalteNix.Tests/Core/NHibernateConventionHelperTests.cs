/*
 * Checks that ToDbNotation puts an underscore before each inner capital and lowercases the rest,
 * and that it rejects null and empty names with different exception types.
 */
using System;
using CalteNix.Addax.Helpers;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// Table and column names the mappings get from entity and property names.
    /// </summary>
    [TestFixture]
    public class NHibernateConventionHelperTests
    {
        [Test]
        public void PascalCaseNamesBecomeLowerCaseWithUnderscores()
        {
            Assert.That(NHibernateConventionHelper.ToDbNotation("DocumentPosition"), Is.EqualTo("document_position"));
            Assert.That(NHibernateConventionHelper.ToDbNotation("Nip"), Is.EqualTo("nip"));
            Assert.That(NHibernateConventionHelper.ToDbNotation("TotalPaidValue"), Is.EqualTo("total_paid_value"));
        }

        [Test]
        public void MissingOrEmptyNamesAreRejected()
        {
            Assert.Throws<ArgumentNullException>(() => NHibernateConventionHelper.ToDbNotation(null));
            // Assert.Throws matches the exact type, so this passes only if the empty name gets
            // ArgumentException itself and not its subclass ArgumentNullException.
            Assert.Throws<ArgumentException>(() => NHibernateConventionHelper.ToDbNotation(""));
        }
    }
}
