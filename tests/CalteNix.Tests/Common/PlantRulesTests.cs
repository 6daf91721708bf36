using CalteNix.Addax.PlantsManagement.Entities;
using NUnit.Framework;

namespace CalteNix.Tests.Common
{
    /// <summary>
    /// A plant's picture file name is its product name without punctuation or Polish letters.
    /// </summary>
    [TestFixture]
    public class PlantRulesTests
    {
        [Test]
        public void FileNameDropsPunctuationAndDiacritics()
        {
            var plant = new Plant { ProductName = "Żółta 'Łąka' Śnieg" };

            Assert.That(plant.getFileNameFromPlant(), Is.EqualTo("ZoltaLakaSnieg"));
        }
    }
}
