/*
 * Drives PosnetFiscalPrinterOperations against a PosnetDeviceStandIn. The device records in Frames
 * every frame the printer class sends. It also has switches the tests set (PaperEnd,
 * RefusedCommand, ErrorNumber) and state the tests read (ReceiptCount, InTransaction, Header).
 * SetUp gives each test a new device and printer, so frames and counters never carry over between
 * tests. The receipt tests build a Document with Receipt and Position, call PrintReceipt and then
 * check the exact frame texts in send order, including prices, line totals and the closing payment
 * figures. On failure they check that the receipt was cancelled and the error text filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Plus.FiscalPrinters.Posnet;
using NUnit.Framework;

namespace CalteNix.Tests.Plus
{
    /// <summary>
    /// The Posnet operations against the device stand-in: frames, checksums and the printer's
    /// answers.
    /// </summary>
    [TestFixture]
    public class PosnetFiscalPrinterOperationsTests
    {
        /// <summary>
        /// Recreated for each test by SetUp together with printer, which writes to it; tests read
        /// its Frames after a call to see what was sent.
        /// </summary>
        private PosnetDeviceStandIn device;
        private PosnetFiscalPrinterOperations printer;

        [SetUp]
        public void SetUp()
        {
            device = new PosnetDeviceStandIn();
            printer = new PosnetFiscalPrinterOperations(device);
        }

        private static DocumentPosition Position(string name, decimal quantity, decimal grossPrice, VatRateTypes vatRate)
        {
            return new DocumentPosition { PositionName = name, Quantity = quantity, GrossPrice = grossPrice, VatRate = vatRate };
        }

        /// <summary>
        /// Every receipt gets the same document number, which the end-frame test looks for, and an
        /// empty payment list that tests may add to; TotalValue is taken as given and not summed
        /// from the positions.
        /// </summary>
        private static Document Receipt(decimal total, params DocumentPosition[] positions)
        {
            return new Document
            {
                DocumentNumber = "12/2024",
                TotalValue = total,
                Positions = positions.ToList(),
                PaymentsValues = new List<PossiblePaymentValue>()
            };
        }

        [Test]
        public void RefreshStatus_ReadsDeviceAndTransactionStatus()
        {
            Assert.IsTrue(printer.RefreshStatus());
            Assert.IsTrue(printer.Connected);
            Assert.IsTrue(printer.Online);
            Assert.IsTrue(printer.FiscalMode);
            Assert.IsFalse(printer.TransactionMode);
            Assert.IsFalse(printer.ErrorOccurred);
        }

        [Test]
        public void RefreshStatus_PaperEnd_IsNotReady()
        {
            // With paper out, RefreshStatus reports not ready and also raises ErrorOccurred.
            device.PaperEnd = true;
            Assert.IsFalse(printer.RefreshStatus());
            Assert.IsTrue(printer.ErrorOccurred);
        }

        [Test]
        public void RefreshStatus_NoDevice_IsNotConnected()
        {
            // An empty MemoryStream gives no answer to read, so the status refresh fails and
            // Connected stays false.
            var silent = new PosnetFiscalPrinterOperations(new System.IO.MemoryStream());
            Assert.IsFalse(silent.RefreshStatus());
            Assert.IsFalse(silent.Connected);
        }

        [Test]
        public void CashInfo_ReadsRatesReceiptsTotalizersAndCash()
        {
            device.ReceiptCount = 41;
            Assert.IsTrue(printer.CashInfo());

            Assert.AreEqual(23m, printer.VatRatesAvailable["A"]);
            Assert.AreEqual(8m, printer.VatRatesAvailable["B"]);
            Assert.AreEqual(100m, printer.VatRatesAvailable["E"]);
            Assert.AreEqual(-1m, printer.VatRatesAvailable["G"], "an unused slot reads as -1");
            Assert.AreEqual(41m, printer.NumberOfPrintedReceipts);
            Assert.AreEqual(100m, printer.TotalizersState["A"]);
            Assert.AreEqual(250.50m, printer.CashState);
            Assert.AreEqual("ABC12345678", printer.CashRegisterNumber);
            // All the values checked above come from one exchange: exactly one frame is sent, and
            // its text after the first character is "#s".
            Assert.AreEqual("#s", device.Frames.Single().Substring(1));
        }

        [Test]
        public void PrintReceipt_SendsHeaderLinesAndEnd()
        {
            var receipt = Receipt(31.72m,
                Position("Róża czerwona", 2, 12.30m, VatRateTypes.Vat23Perc),
                Position("Ziemia", 1.5m, 4.75m, VatRateTypes.Vat8Perc));

            Assert.IsTrue(printer.PrintReceipt(receipt));

            // Frames ending in "#s" are dropped so that indexes 0 to 3 count only the receipt
            // frames, whatever "#s" frames PrintReceipt sends around them.
            var frames = device.Frames.Where(f => !f.EndsWith("#s")).ToList();
            Assert.AreEqual("0$h", frames[0]);
            // The line total is quantity times price, 2 × 12.30 = 24.60, and Vat23Perc is sent as
            // letter A, the slot CashInfo reads as 23.
            Assert.AreEqual("1$lRóża czerwona\r2\rA/12.30/24.60/", frames[1]);
            // 1.5 × 4.75 = 7.125 is sent as 7.12, and 24.60 + 7.12 gives the 31.72 total checked
            // in the end frame; Vat8Perc is sent as B.
            Assert.AreEqual("2$lZiemia\r1.5\rB/4.75/7.12/", frames[2]);
            StringAssert.StartsWith("1;1$e", frames[3]);
            StringAssert.Contains("\r12/2024\r", frames[3]);
            // With no payments added, the paid amount equals the total, 31.72, followed by the
            // total and 0.00.
            StringAssert.EndsWith("31.72/31.72/0.00/", frames[3]);
            Assert.AreEqual(1, device.ReceiptCount);
            Assert.IsFalse(device.InTransaction);
        }

        [Test]
        public void PrintReceipt_DiscountedPosition_IsPrintedAtDiscountedPrice()
        {
            var position = Position("Róża", 3, 10.00m, VatRateTypes.Vat23Perc);
            position.Discount = 10;
            Assert.IsTrue(printer.PrintReceipt(Receipt(27.00m, position)));
            // A Discount of 10 on 10.00 gives 9.00 per item and 3 × 9.00 = 27.00, so the discount
            // is folded into the price sent on the line.
            Assert.That(device.Frames, Has.Member("1$lRóża\r3\rA/9.00/27.00/"));
        }

        [Test]
        public void PrintReceipt_PaymentAboveTotal_IsSentAsPaid()
        {
            var receipt = Receipt(24.60m, Position("Róża", 2, 12.30m, VatRateTypes.Vat23Perc));
            receipt.PaymentsValues.Add(new PossiblePaymentValue { PaymentType = PaymentTypes.Cash, PaymentValue = 50m, OwningDocument = receipt });

            Assert.IsTrue(printer.PrintReceipt(receipt));
            // A payment of 50.00 against a 24.60 total is sent as it is and is not capped at the
            // total.
            StringAssert.EndsWith("50.00/24.60/0.00/", device.Frames.Last());
        }

        [Test]
        public void PrintReceipt_RefusedLine_CancelsReceiptAndReadsErrorNumber()
        {
            device.RefusedCommand = "$l";
            device.ErrorNumber = 17;
            var receipt = Receipt(24.60m, Position("Róża", 2, 12.30m, VatRateTypes.Vat23Perc));

            Assert.IsFalse(printer.PrintReceipt(receipt));

            // After the device refuses the first "$l" frame, the printer sends "0#n", and the
            // ErrorNumber 17 from the device ends up in ErrorDescription; the last "$" frame is
            // "0$e", so no receipt is counted and transaction mode is left.
            Assert.That(device.Frames, Has.Member("0#n"));
            Assert.AreEqual("0$e", device.Frames.Last(f => f.Contains("$")));
            Assert.AreEqual(0, device.ReceiptCount);
            Assert.IsFalse(printer.TransactionMode);
            StringAssert.Contains("17", printer.ErrorDescription);
        }

        [Test]
        public void PrintReceipt_RateMissingOnPrinter_CancelsReceipt()
        {
            var receipt = Receipt(10.70m, Position("Ziemia", 1, 10.70m, VatRateTypes.Vat7Perc));

            Assert.IsFalse(printer.PrintReceipt(receipt));

            // Vat7Perc has no slot among the rates the device reports, so the receipt fails before
            // any position line is sent and "0$e" is the final frame.
            Assert.IsFalse(device.Frames.Any(f => f.Contains("$l")));
            Assert.AreEqual("0$e", device.Frames.Last());
            StringAssert.Contains("VAT", printer.ErrorDescription);
        }

        [Test]
        public void SetNewPtuCodes_SendsTheGivenNumberOfRates()
        {
            var rates = new Dictionary<int, decimal> { { 1, 23 }, { 2, 8 }, { 3, 5 }, { 4, -1 }, { 5, -1 }, { 6, -1 } };
            // Only the first 3 dictionary entries are sent, as two-decimal values, and entries 4
            // to 6 never reach the device; read back, slot C holds 5 and D reads -1 like any slot
            // not set.
            printer.SetNewPtuCodes(3, rates);

            Assert.AreEqual("3$p23.00/8.00/5.00/", device.Frames.Single());
            Assert.IsTrue(printer.LastCommandSuccess);
            Assert.IsTrue(printer.CashInfo());
            Assert.AreEqual(5m, printer.VatRatesAvailable["C"]);
            Assert.AreEqual(-1m, printer.VatRatesAvailable["D"]);
        }

        [Test]
        public void SetNewHeader_ThenGetHeader_GivesTheSameText()
        {
            string header = "\x0EKwiaciarnia Żółw\nul. Łąkowa 1\nGdańsk";
            printer.SetNewHeader(header);

            // The text must come through unchanged, Polish letters and line breaks included, both
            // on the device and when read back with GetHeader.
            Assert.AreEqual(header, device.Header);
            Assert.AreEqual(header, printer.GetHeader());
        }

        [Test]
        public void PeriodicReport_SendsDatesAndReportType()
        {
            Assert.IsTrue(printer.PeriodicReport(new DateTime(2024, 2, 1), new DateTime(2024, 2, 29), ReportTypes.SalesReport));
            // The start and end dates are each sent as the last two digits of the year, then month
            // and day without zero padding, followed by the report type, with SalesReport as 1.
            StringAssert.StartsWith("24;2;1;24;2;29;1#o", device.Frames.Single());
        }

        [Test]
        public void GetProtocolInfo_ReadsNameAndVersion()
        {
            printer.GetProtocolInfo();
            Assert.AreEqual("POSNET THERMAL", printer.PrinterName);
            Assert.AreEqual("5.01", printer.CommunicationProtocolVersion);
        }
    }
}
