using System.Linq;
using System.Runtime.Serialization;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Entities;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The document editor's product suggestions show at most twenty names a search. The view
    /// model's base holds a WPF window.
    /// </summary>
    [TestFixture, Category("Wpf")]
    public class DocumentEditorFilterTests
    {
        [Test]
        public void EachSearchShowsUpToTwentyProducts()
        {
            var editor = (DocumentEditorViewModel)FormatterServices.GetUninitializedObject(typeof(DocumentEditorViewModel));
            var filter = editor.ProductAdvancedFilter;
            var products = Enumerable.Range(1, 25).Select(i => new Product { ProductName = "Róża " + i }).ToList();

            Assert.That(products.Count(p => filter("Róż", p)), Is.EqualTo(20));
            Assert.That(products.Count(p => filter("Róża", p)), Is.EqualTo(20));
        }
    }
}
