/*
 * Checks that the print generator factory, built from the generators BasicModule registers,
 * returns the right generator for each document type and subtype, and none for a type that no
 * generator handles. CreateFactory instantiates the generator types by reflection, which lets it
 * build the internal types found by their full names, and each test builds its own factory. The
 * expected results are class names, so a check compares the returned generator's type name rather
 * than an instance.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Printing;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The factory the container builds from every IPrintGenerator of BasicModule: it indexes them
    /// by counter number, so two generators with the same number would stop the start-up.
    /// </summary>
    [TestFixture]
    public class PrintGeneratorFactoryTests
    {
        // BasicModule's IPrintGenerator registrations in its order; two of them are internal.
        private static readonly Type[] BasicModuleGenerators =
        {
            typeof(BillPrintGenerator),
            typeof(BillCorrectionPrintGenerator),
            typeof(ProFormaBillPrintGenerator),
            typeof(BasePrintGenerator).Assembly.GetType("CalteNix.Addax.Printing.PaymentPrintGenerator"),
            typeof(BasePrintGenerator).Assembly.GetType("CalteNix.Addax.Printing.WithdrawalPrintGenerator"),
            typeof(SpecificationPrintGenerator),
            typeof(ClientOrderPrintGenerator),
            typeof(ClientOrderMissingPrintGenerator)
        };

        private static PrintGeneratorFactory CreateFactory()
        {
            var generators = new List<IPrintGenerator>();
            foreach (var type in BasicModuleGenerators)
            {
                // The payment service is only used while a bill's payments are printed.
                var constructor = type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)[0];
                // The argument array has one slot per constructor parameter and holds only nulls,
                // so no service is wired into any generator.
                var arguments = new object[constructor.GetParameters().Length];
                generators.Add((IPrintGenerator)constructor.Invoke(arguments));
            }
            // BasicModule registers the payment's generator once more for the payments made with
            // their document (ZD).
            generators.Add((IPrintGenerator)Activator.CreateInstance(BasicModuleGenerators[3], PaymentSubtypes.WithDocument));
            // The two payment generators differ only by the PaymentSubtypes value given to the
            // constructor, so the factory receives nine generators in all.
            return new PrintGeneratorFactory(generators);
        }

        [Test]
        public void EachRegisteredDocumentKindGetsItsGenerator()
        {
            var factory = CreateFactory();
            // Each tuple is a document type, a subtype and the expected generator's class name;
            // Bill, Order and Payment each map two subtypes, and for Bill and Order those subtypes
            // go to different classes.
            var expected = new[]
            {
                Tuple.Create(DocumentTypes.Bill, 0, "BillPrintGenerator"),
                Tuple.Create(DocumentTypes.Bill, 1, "ProFormaBillPrintGenerator"),
                Tuple.Create(DocumentTypes.Correction, 4, "BillCorrectionPrintGenerator"),
                Tuple.Create(DocumentTypes.Payment, 0, "PaymentPrintGenerator"),
                Tuple.Create(DocumentTypes.Payment, (int)PaymentSubtypes.WithDocument, "PaymentPrintGenerator"),
                Tuple.Create(DocumentTypes.Withdrawal, 0, "WithdrawalPrintGenerator"),
                Tuple.Create(DocumentTypes.Specification, 0, "SpecificationPrintGenerator"),
                Tuple.Create(DocumentTypes.Order, 0, "ClientOrderPrintGenerator"),
                Tuple.Create(DocumentTypes.Order, 1, "ClientOrderMissingPrintGenerator")
            };

            foreach (var kind in expected)
            {
                var generator = factory.GetPrintGenerator(new Document { DocumentType = (int)kind.Item1, DocumentSubtype = kind.Item2 });
                // Comparing type names turns a null result into a readable failure, and the
                // message names the case, for example "Bill/1".
                Assert.That(generator == null ? null : generator.GetType().Name, Is.EqualTo(kind.Item3), kind.Item1 + "/" + kind.Item2);
            }
        }

        [Test]
        public void DocumentKindWithoutGeneratorGetsNone()
        {
            var invoice = new Document { DocumentType = (int)DocumentTypes.Invoice, DocumentSubtype = 0 };

            // No generator in the list handles Invoice, so the lookup is expected to give null
            // rather than a generator.
            Assert.That(CreateFactory().GetPrintGenerator(invoice), Is.Null);
        }
    }
}
