/*
 * Pins the Polish number words and the currency word whose form agrees with the number's ending.
 */
using CalteNix.Addax.Helpers;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// Amounts in Polish words, as printed under the totals of bills, corrections and receipts.
    /// </summary>
    [TestFixture]
    public class NumberAsStringTests
    {
        [Test]
        public void NumbersReadWithPolishScaleWordsAndPlurals()
        {
            Assert.That(NumberAsString.ConvertNumberToString(0), Is.EqualTo("zero"));
            Assert.That(NumberAsString.ConvertNumberToString(15), Is.EqualTo("piętnaście"));
            Assert.That(NumberAsString.ConvertNumberToString(1000), Is.EqualTo("tysiąc"));
            // 22000 ends in 2, so the thousands take the form tysiące, while the teen 12 in 12345
            // takes tysięcy; a lone thousand, as in 1000 and 2001010, is written tysiąc with no
            // word for one.
            Assert.That(NumberAsString.ConvertNumberToString(22000), Is.EqualTo("dwadzieścia dwa tysiące"));
            Assert.That(NumberAsString.ConvertNumberToString(12345), Is.EqualTo("dwanaście tysięcy trzysta czterdzieści pięć"));
            Assert.That(NumberAsString.ConvertNumberToString(2001010), Is.EqualTo("dwa miliony tysiąc dziesięć"));
        }

        [Test]
        public void CurrencyWordFollowsTheNumber()
        {
            Assert.That(NumberAsString.CurrencyString(1, "PLN"), Is.EqualTo("złoty"));
            Assert.That(NumberAsString.CurrencyString(22, "PLN"), Is.EqualTo("złote"));
            // 12 is a teen, so it takes złotych although it ends in 2, unlike 22 with złote; euro
            // keeps one form, even for 0.
            Assert.That(NumberAsString.CurrencyString(12, "PLN"), Is.EqualTo("złotych"));
            Assert.That(NumberAsString.CurrencyString(0, "EUR"), Is.EqualTo("euro"));
        }
    }
}
