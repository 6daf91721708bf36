/*
 * Checks that the core string classes resolve their Polish texts. Every constant in
 * GeneralViewStrings.ResourceNames must be found through its ResourceManager, a few SharedStrings
 * properties must read known words, and the DocumentStrings and ExportStrings format helpers must
 * put their arguments into the result.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Exports;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Views;
using NUnit.Framework;

namespace CalteNix.Tests.Resources
{
    /// <summary>
    /// The neutral strings of the core's string classes are embedded under the names their ResourceManagers ask for.
    /// </summary>
    [TestFixture]
    public class AddaxStringsTests
    {
        private static readonly CultureInfo Polish = new CultureInfo("pl-PL");

        [Test]
        public void EveryGeneralViewStringsNameHasText()
        {
            // Collects the values of the public const string fields of ResourceNames; IsLiteral
            // keeps out static readonly fields, for which GetRawConstantValue would throw.
            var keys = typeof(GeneralViewStrings.ResourceNames)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral)
                .Select(f => (string)f.GetRawConstantValue())
                .ToList();

            Assert.That(keys, Is.Not.Empty);
            foreach (var key in keys)
            {
                // The key is passed as the failure message, so a missing or empty text names the
                // resource that lacks it.
                Assert.That(GeneralViewStrings.ResourceManager.GetString(key, Polish), Is.Not.Null.And.Not.Empty, key);
            }
        }

        [Test]
        public void SharedStringsReadPolishText()
        {
            Assert.That(SharedStrings.Yes, Is.EqualTo("Tak"));
            Assert.That(SharedStrings.No, Is.EqualTo("Nie"));
            Assert.That(SharedStrings.ResourceManager.GetString(SharedStrings.ResourceNames.Cancel, Polish), Is.EqualTo("Anuluj"));
        }

        [Test]
        public void FormatHelpersFillTheirPlaceholders()
        {
            Assert.That(DocumentStrings.ReplaceSimilarProductPlantFormat("Abies", "Abies nana"), Does.Contain("Abies nana"));
            Assert.That(ExportStrings.DataExportedOnFormat("2020-01-01"), Does.EndWith("2020-01-01"));
        }
    }
}
