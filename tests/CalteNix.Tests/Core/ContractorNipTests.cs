using CalteNix.Addax.Contractors;
using CalteNix.Addax.Contractors.Views.ViewModels;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The NIP check the contractor editor warns with before saving. The editor's view model
    /// holds its WPF window, so this needs WPF (Windows) and is left out of the Mono run.
    /// </summary>
    [TestFixture]
    [Category("Wpf")]
    public class ContractorNipTests
    {
        [Test]
        public void NipNeedsTenDigitsAndTheChecksum()
        {
            Assert.That(ContractorEditorViewModel.IsValid("5260001246"), Is.Null);
            Assert.That(ContractorEditorViewModel.IsValid("5260001247"), Is.EqualTo(ClientStrings.NipChecksumWarning));
            Assert.That(ContractorEditorViewModel.IsValid("526-000-12-46"), Is.EqualTo(ClientStrings.NipFormatWarning));
        }
    }
}
