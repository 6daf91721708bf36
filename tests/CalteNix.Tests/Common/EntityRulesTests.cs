using System;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate.Collection.Generic;
using NUnit.Framework;

namespace CalteNix.Tests.Common
{
    /// <summary>
    /// The comparison and copy rules of Entity that the backup import and the editors rest on.
    /// </summary>
    [TestFixture]
    public class EntityRulesTests
    {
        private static Product NewProduct(ulong id, string supplierName)
        {
            return new Product
            {
                Id = id,
                ProductName = "Acer palmatum",
                Code = "AP1",
                VatRate = VatRateTypes.Vat8Perc,
                Supplier = new Contractor { Id = id + 100, Name = supplierName }
            };
        }

        [Test]
        public void BusinessEqualsIgnoresIdsAndComparesReferencedEntitiesByValue()
        {
            Assert.That(NewProduct(1, "Szkółka").BusinessEquals(NewProduct(2, "Szkółka")), Is.True);
            Assert.That(NewProduct(1, "Szkółka").BusinessEquals(NewProduct(1, "Inna szkółka")), Is.False);
        }

        [Test]
        public void CopyValuesFromTakesEverythingButTheId()
        {
            var target = new Product { Id = 7, ProductName = "stara nazwa" };
            var source = NewProduct(1, "Szkółka");

            target.CopyValuesFrom(source);

            Assert.That(target.Id, Is.EqualTo(7));
            Assert.That(target.ProductName, Is.EqualTo("Acer palmatum"));
            Assert.That(target.Supplier, Is.SameAs(source.Supplier));
            Assert.That(target.BusinessEquals(source), Is.True);
        }

        [Test]
        public void ContractorsDifferingOnlyInTypeAreBusinessEqual()
        {
            var client = new Contractor { Name = "Firma", Nip = "5260001246", ContractorType = ContractorTypes.Klient };
            var archived = new Contractor { Name = "Firma", Nip = "5260001246", ContractorType = ContractorTypes.Archiwalny };

            Assert.That(client.BusinessEquals(archived), Is.True);
        }

        /// <summary>
        /// The stock import compares the stocks after their sessions closed, and their plants'
        /// lists were never loaded: an offer item is compared on its product's name alone.
        /// </summary>
        [Test]
        public void StocksAreComparedWithoutTheirPlantsUnloadedLists()
        {
            Func<ulong, string, Stock> stock = (id, name) => new Stock
            {
                Id = id,
                Quantity = 4,
                OfferItem = new OfferItem
                {
                    Id = id, OfferCode = "AP1", Size = "60-80", Container = "C5",
                    Product = new Plant { Id = id, ProductName = name, FlowerTimeList = new PersistentGenericBag<int>(null) }
                }
            };

            Assert.That(stock(1, "Acer palmatum").BusinessEquals(stock(2, "Acer palmatum")), Is.True);
            Assert.That(stock(1, "Acer palmatum").BusinessEquals(stock(2, "Acer rubrum")), Is.False);
        }

        /// <summary>
        /// The stock import finds changed stock levels through their nullable values, and an
        /// entity whose list is missing differs from one that holds a list.
        /// </summary>
        [Test]
        public void NullableValuesAndMissingListsMakeEntitiesDiffer()
        {
            Assert.That(new Stock { Quantity = 4, MinimalQuantity = 1 }.BusinessEquals(new Stock { Quantity = 4, MinimalQuantity = 5 }), Is.False);
            Assert.That(new Plant { FlowerTimeList = new System.Collections.Generic.List<int> { 1 } }.BusinessEquals(new Plant()), Is.False);
            Assert.That(new Document { Positions = null }.BusinessEquals(new Document()), Is.False);
        }
    }
}
