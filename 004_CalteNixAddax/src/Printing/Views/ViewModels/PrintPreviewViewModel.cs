/*
 * Holds the full path of the PDF shown in the preview window and raises change notification so the
 * view updates.
 */
using System.IO;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Printing.Views.ViewModels
{
    public class PrintPreviewViewModel : NotifyObjectBase
    {
        public const string CurrentPdfProperty = "CurrentPdf";
        private string currentPdf;

        public PrintPreviewViewModel()
        {
        }

        public string CurrentPdf
        {
            get { return this.currentPdf; }
            set
            {
                this.currentPdf = value;
                this.RaisePropertyChanged(CurrentPdfProperty);
            }
        }

        public void SetPdfToPrint(string fileName)
        {
            // A relative name is resolved against the current working directory, e.g.
            // "dokumentFV-12.pdf" becomes "<cwd>\dokumentFV-12.pdf". An already rooted path is
            // kept as is.
            this.CurrentPdf = Path.Combine(Directory.GetCurrentDirectory(), fileName);
        }
    }
}
