/*
 * Tests for AdditionalDocumentActionStock. The static CreateDocumentPosition copies offer item,
 * product and stock data into a new position. SaveAction books a document's stock change against
 * stock rows that a mocked IStockDao returns. SaveWithStock ties a single Stock to offer item id
 * 12, so each document here carries positions for that id only.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.Stocks.Database;
using Moq;
using NHibernate;
using NUnit.Framework;

namespace CalteNix.Tests.Plus
{
    /// <summary>
    /// The document position the stock actions build from a stock row (stocktaking, write-offs),
    /// and the stock a saved document books, with the stock rows and the session stood in for.
    /// </summary>
    [TestFixture]
    public class AdditionalDocumentActionStockTests
    {
        /// <summary>
        /// Price and GrossPrice come from the offer item's RetailPrice and RetailGrossPrice,
        /// PositionCode from OfferCode, and the PKWIU, unit and VAT rate from the product; Stock
        /// and Product are checked by reference, not by value.
        /// </summary>
        [Test]
        public void CreateDocumentPosition_CopiesOfferItemAndProductData()
        {
            var product = new Product
            {
                ProductName = "Róża",
                PKWIU = "01.19.21",
                SaleMeasureUnit = MeasureUnitTypes.Piece,
                VatRate = VatRateTypes.Vat8Perc
            };
            var offerItem = new OfferItem
            {
                Id = 12,
                Product = product,
                Container = "C2",
                Size = "40-60",
                RetailPrice = 10m,
                RetailGrossPrice = 10.80m,
                OfferCode = "ROZ-1",
                SerialNumber = "S1",
                SourceCountry = "PL"
            };
            // The stock's quantity of 7 feeds none of the asserted fields; position 3 below is
            // passed straight through as PositionNumber.
            var stock = new Stock { Id = 5, Quantity = 7, OfferItem = offerItem };
            var document = new Document();

            var position = AdditionalDocumentActionStock.CreateDocumentPosition(stock, document, 3);

            Assert.AreEqual(12UL, position.OfferItemId);
            Assert.AreEqual("C2", position.Container);
            Assert.AreEqual("40-60", position.Size);
            Assert.AreSame(document, position.Document);
            Assert.AreEqual(10.80m, position.GrossPrice);
            Assert.AreEqual(10m, position.Price);
            Assert.AreEqual(MeasureUnitTypes.Piece, position.MeasureUnit);
            Assert.AreEqual("01.19.21", position.Pkwiu);
            Assert.AreEqual("ROZ-1", position.PositionCode);
            Assert.AreEqual(VatRateTypes.Vat8Perc, position.VatRate);
            Assert.AreEqual("S1", position.SerialNumber);
            Assert.AreEqual("PL", position.SourceCountry);
            Assert.AreEqual(3, position.PositionNumber);
            Assert.AreSame(stock, position.Stock);
            Assert.AreSame(product, position.Product);
        }

        [Test]
        public void StocktakingPosition_ValueFollowsQuantityAndPrice()
        {
            // A write-off line as AdditionalOfferItemActionStock books it: the whole remaining
            // quantity leaves the stock.
            var offerItem = new OfferItem { Product = new Product { VatRate = VatRateTypes.Vat23Perc }, RetailPrice = 10m, RetailGrossPrice = 12.30m };
            var stock = new Stock { Quantity = 4, OfferItem = offerItem };
            // Quantity and the stock fields are left for the caller to set, which the next three
            // lines do.
            var position = AdditionalDocumentActionStock.CreateDocumentPosition(stock, new Document(), 0);
            position.StockChangeFactor = -1;
            position.StockAfter = 0;
            position.Quantity = stock.Quantity;

            // With the factor of -1, the remaining 4 becomes 4 + 4 × -1 = 0, matching StockAfter.
            Assert.AreEqual(0m, stock.Quantity + position.Quantity * position.StockChangeFactor);
            // The totals are read after Quantity is set: 4 × 12.30 = 49.20 gross and 4 × 10 = 40
            // net.
            Assert.AreEqual(49.20m, position.TotalValue);
            Assert.AreEqual(40m, position.TotalNetValue);
        }

        [Test]
        public void CorrectionReplacesTheStockEffectOfItsSource()
        {
            // An invoice sold 2 and left 37; its correction lowers the position to 1.
            var stock = new Stock { Quantity = 37 };
            // Both documents use offer item 12 and have StockModificationTime set, so both resolve
            // to the same Stock row through the mocked DAO.
            var invoice = new Document { DocumentType = (int)DocumentTypes.Invoice, StockModificationTime = DateTime.Now,
                Positions = new List<DocumentPosition> { new DocumentPosition { OfferItemId = 12, Quantity = 2, StockChangeFactor = -1 } } };
            var correction = new Document { DocumentType = (int)DocumentTypes.Correction, SourceDocument = invoice, StockModificationTime = DateTime.Now,
                Positions = new List<DocumentPosition> { new DocumentPosition { OfferItemId = 12, Quantity = 1, StockChangeFactor = -1 } } };

            // The invoice's 2 go back first (37 + 2 = 39), then the correction's 1 is taken (39 -
            // 1 = 38).
            SaveWithStock(correction, stock);

            Assert.AreEqual(38m, stock.Quantity);
            Assert.IsNull(invoice.StockModificationTime, "the source's effect is undone once");
        }

        [Test]
        public void GoodsReceivedWithoutSourceDocumentSaves()
        {
            // There is no SourceDocument and no positions, so this checks that a null source
            // passes through SaveAction.
            var goodsReceived = new Document { DocumentType = (int)DocumentTypes.GoodsReceived, StockModificationTime = DateTime.Now,
                Positions = new List<DocumentPosition>() };

            Assert.DoesNotThrow(() => SaveWithStock(goodsReceived, new Stock()));
        }

        private static void SaveWithStock(Document document, Stock stock)
        {
            // Only id 12 returns the given Stock; any other id gets Moq's default value.
            var stockDao = new Mock<IStockDao>();
            stockDao.Setup(dao => dao.GetStockByOfferId(12, It.IsAny<ISession>())).Returns(stock);
            // Every other dependency is null, so these tests rely on the booking path using just
            // the stock DAO and the real AdditionalOfferItemAction.
            var action = new AdditionalDocumentActionStock(null, stockDao.Object, null, null, null, null, null, null, null,
                new AdditionalOfferItemAction());
            // The session is a loose mock: every call on it returns a default and nothing reaches
            // a database.
            action.SaveAction(document, new Mock<ISession>().Object);
        }
    }
}
