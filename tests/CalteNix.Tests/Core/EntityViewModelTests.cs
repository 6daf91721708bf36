using System.Collections.Generic;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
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
        private class PrintingEditor : EntityViewModel<Contractor>
        {
            public List<string> Steps = new List<string>();

            public override bool PrintCommandAction()
            {
                Steps.Add("print");
                return true;
            }
        }

        [Test]
        public void SavedDialogClosesOnceAndAfterPrinting()
        {
            var editor = new PrintingEditor();
            editor.CloseAction = () => editor.Steps.Add("close");

            editor.SaveCommand.Execute(null);
            Assert.That(editor.Steps, Is.EqualTo(new[] { "close" }));

            editor.Steps.Clear();
            editor.SaveAndPrintCommand.Execute(null);
            Assert.That(editor.Steps, Is.EqualTo(new[] { "print", "close" }));
        }
    }
}
