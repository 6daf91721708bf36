using System.Collections.Generic;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using Moq;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The editors' save commands close the dialog once, and save-and-print prints before it
    /// closes. The base view model holds a WPF window.
    /// </summary>
    [TestFixture, Category("Wpf")]
    public class EntityViewModelTests
    {
        [Test]
        public void SavedDialogClosesOnceAndAfterPrinting()
        {
            var steps = new List<string>();
            var editor = new Mock<EntityViewModel<Contractor>> { CallBase = true };
            editor.Setup(e => e.PrintCommandAction()).Returns(() => { steps.Add("print"); return true; });
            editor.Object.CloseAction = () => steps.Add("close");

            editor.Object.SaveCommand.Execute(null);
            Assert.That(steps, Is.EqualTo(new[] { "close" }));

            steps.Clear();
            editor.Object.SaveAndPrintCommand.Execute(null);
            Assert.That(steps, Is.EqualTo(new[] { "print", "close" }));
        }
    }
}
