using System.Collections.Generic;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Views.ViewModels;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The chooser lists documents, positions and products under their number or name; a name
    /// shown twice gets a numbered suffix. Its base view model holds a WPF window.
    /// </summary>
    [TestFixture, Category("Wpf")]
    public class ChooserViewModelTests
    {
        [Test]
        public void DocumentsAndRepeatedNamesCanBeChosen()
        {
            var chooser = new ChooserViewModel();
            chooser.DocumentList = new List<Document> { new Document { DocumentNumber = "FV/1/2026" }, new Document { DocumentNumber = "FV/2/2026" } };
            Assert.That(chooser.VisibleObjects, Is.EquivalentTo(new[] { "FV/1/2026", "FV/2/2026" }));

            chooser = new ChooserViewModel();
            chooser.DocumentPositionList = new List<DocumentPosition> { new DocumentPosition { PositionName = "Acer" }, new DocumentPosition { PositionName = "Acer" } };
            Assert.That(chooser.VisibleObjects, Is.EqualTo(new[] { "Acer", "Acer(2)" }));
        }
    }
}
