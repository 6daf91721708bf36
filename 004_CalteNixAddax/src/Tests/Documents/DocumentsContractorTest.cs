/*
 * Runs the document editor through one add-and-save. It resolves the editor factory from the base
 * Scope, opens a view for the delivery counter number, and selects an in-memory offer item and
 * product. It then sets quantity 10, adds the position and saves. The test has no assertions, so
 * it passes whenever no step throws.
 */
using Autofac;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using NUnit.Framework;

namespace CalteNix.Addax.Tests.Documents
{
    using CalteNix.Addax.Documents.Views;

    using global::CalteNix.Addax.Enumerations;

    [TestFixture]
    class DocumentsContractorTest : BaseDatabaseTests
    {
        [Test]
        public void BillContractorTest()
        {
            var documentFactory = Scope.Resolve<DocumentEditorFactory>();

            var view = documentFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(DocumentTypes.Delivery));

            var vm = (DocumentEditorViewModel)view.DataContext;

            vm.SelectedOfferItem = new OfferItem()
            {
                OfferCode = "yolo",
                Product = new Product()
                {
                    ProductName = "Kofeina",
                    SaleMeasureUnit = MeasureUnitTypes.Ml,
                    VatRate = VatRateTypes.Vat23Perc
                },
                RetailPrice = 100,
                RetailGrossPrice = 123,
                ActiveStatus = 1
            };

            vm.CreatedDocumentPosition.Quantity = 10;

            vm.AddDocumentPosition();

            vm.SaveCommandAction();
        }
    }
}
