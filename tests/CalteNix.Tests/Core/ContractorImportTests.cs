using System;
using System.Data;
using CalteNix.Addax.Contractors.Views.ViewModels;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using Moq;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The contractors' import fills each mapped field from its sheet columns. The view model's
    /// base holds a WPF window, so the saving service stops the import at its first contractor.
    /// </summary>
    [TestFixture, Category("Wpf")]
    public class ContractorImportTests
    {
        [Test]
        public void MappedEmailAndRegonAreImported()
        {
            var table = new DataTable();
            for (int i = 0; i < 8; i++) table.Columns.Add();
            table.Rows.Add("Nazwa", "NIP", "Ulica", "Nr", "Kod", "Miasto", "E-mail", "REGON");
            table.Rows.Add("Szkółka", "521-000-00-01", "Leśna", "1", "00-950", "Warszawa", "biuro@szkolka.pl", "012345678");
            Contractor saved = null;
            var service = new Mock<IContractorService>();
            service.Setup(s => s.SaveContractor(It.IsAny<Contractor>())).Callback<Contractor>(c => saved = c)
                .Throws(new OperationCanceledException());
            var import = new ContractorImportViewModel(service.Object, null) { ImportedData = table };
            import.EmailColumns = "7";
            import.RegonNumberColumns = "8";

            Assert.Throws<OperationCanceledException>(() => import.PerformImport.Execute(null));

            Assert.That(saved.Nip, Is.EqualTo("5210000001"));
            Assert.That(saved.Email, Is.EqualTo("biuro@szkolka.pl"));
            Assert.That(saved.RegonNumber, Is.EqualTo("012345678"));
        }
    }
}
