/*
 * Builds small ConfigNode trees in memory and checks three of their rules. Values stored with
 * SetValue come back from GetValue with their original type when looked up by child name. A node
 * that is removed stays in Children until Saved is called on the tree. Adding a child under a tree
 * that has already been saved flags the nodes above it as needing a save. Each test builds its own
 * root, so the tests share no state.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using NUnit.Framework;

namespace CalteNix.Tests.Common
{
    /// <summary>
    /// Settings written by the upgrades with SetValue come back typed through GetValue, and the
    /// tree is found by child names.
    /// </summary>
    [TestFixture]
    public class ConfigNodeTests
    {
        [Test]
        public void ValuesComeBackWithTheirTypeThroughTheTree()
        {
            // Only the branch nodes set ConfigValueType by hand. The leaves are built through
            // SetValue, which returns the node itself so it can be passed straight to AddChild.
            var root = new ConfigNode { Name = "Root", ConfigValueType = typeof(ConfigNode).FullName };
            var offers = new ConfigNode { Name = "OfferItems", ConfigValueType = typeof(ConfigNode).FullName };
            root.AddChild(offers);
            // An enum, a bool and a decimal cover three different stored types. GetValue is
            // compared against the typed values, so a value that came back as text, such as
            // "4.25", would fail the test.
            offers.AddChild(new ConfigNode { Name = "DefaultProductVatRate" }.SetValue(VatRateTypes.Vat23Perc));
            offers.AddChild(new ConfigNode { Name = "GrossPriceInput" }.SetValue(true));
            offers.AddChild(new ConfigNode { Name = "EuroExchangeRate" }.SetValue(4.25m));

            // Each indexer step finds one child by its name.
            Assert.That(root["OfferItems"]["DefaultProductVatRate"].GetValue(), Is.EqualTo(VatRateTypes.Vat23Perc));
            Assert.That(root["OfferItems"]["GrossPriceInput"].GetValue(), Is.EqualTo(true));
            Assert.That(root["OfferItems"]["EuroExchangeRate"].GetValue(), Is.EqualTo(4.25m));
        }

        [Test]
        public void RemovedNodesLeaveTheTreeOnceSaved()
        {
            var root = new ConfigNode { Name = "Root" };
            var location = new ConfigNode { Name = "Location" }.SetValue("Miasto");
            root.AddChild(location);

            location.Remove();

            // After Remove, HasChild already treats the node as gone, but it is still in Children.
            // Only Saved drops it from the list.
            Assert.That(root.HasChild("Location"), Is.False);
            Assert.That(root.Children, Contains.Item(location), "kept until saved, so the save can delete it");
            root.Saved();
            Assert.That(root.Children, Is.Empty);
        }

        [Test]
        public void ANewNodeUnderASavedTreeMarksItsParentsForSaving()
        {
            var root = new ConfigNode { Name = "Root" };
            var documents = new ConfigNode { Name = "DocumentsSettings" };
            root.AddChild(documents);
            // Saved clears the flags first. That way RequireSave below can only come from the
            // later AddChild, not from the nodes having been new.
            root.Saved();

            documents.AddChild(new ConfigNode { Name = "DocumentNumbers" });

            Assert.That(root.RequireSave && documents.RequireSave, Is.True, "the save walks down from the root");
        }
    }
}
