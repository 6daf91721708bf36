/*
 * Builds one document with a total of 100 and three payment entries, each linked back to it
 * through OwningDocument. It then checks that the LeftToPay entry is recalculated whenever another
 * entry changes.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using NUnit.Framework;

namespace CalteNix.Tests.Common
{
    /// <summary>
    /// A document's possible payments: changing one recalculates what is left to pay.
    /// </summary>
    [TestFixture]
    public class DocumentPaymentsTests
    {
        [Test]
        public void LeftToPayEntryShowsWhatThePaymentsDoNotCover()
        {
            var document = new Document { TotalValue = 100m };
            var leftToPay = new PossiblePaymentValue { PaymentType = PaymentTypes.LeftToPay, OwningDocument = document };
            var cash = new PossiblePaymentValue { PaymentType = PaymentTypes.Cash, OwningDocument = document };
            var card = new PossiblePaymentValue { PaymentType = PaymentTypes.Card, OwningDocument = document };
            document.PaymentsValues = new List<PossiblePaymentValue> { leftToPay, cash, card };

            // 100 total − 30 cash = 70 still to pay.
            cash.PaymentValue = 30m;
            Assert.That(leftToPay.PaymentValue, Is.EqualTo(70m));

            // The card entry has no value, so checking it gives it the remaining 70. What is left
            // to pay then falls to 70 − 70 = 0.
            card.IsChecked = true;
            Assert.That(card.PaymentValue, Is.EqualTo(70m), "a checked payment without a value takes the rest");
            Assert.That(leftToPay.PaymentValue, Is.EqualTo(0m));
        }
    }
}
