/*
 * Tracks the document or the contractor whose payments are being browsed and builds a localized
 * header from that selection. Changing either selection raises its own notification and the
 * header's notification, so the bound header is read again. The header prefers the contractor's
 * name. With no contractor it uses the selected document's number, so at least one selection must
 * be set whenever the header is read.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Users;
using NotifyObjectBase = CalteNix.Addax.Entities.NotifyObjectBase;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class PaymentBrowserViewModel : NotifyObjectBase
    {
        public const string SelectedDocumentProperty = "SelectedDocument";
        public const string SelectedContractorProperty = "SelectedContractor";
        public const string BrowserHeaderProperty = "BrowserHeader";

        private Contractor selectedContractor;
        private Document selectedDocument;

        public virtual Document SelectedDocument
        {
            get => selectedDocument;
            set
            {
                // The comparison is by reference, so an equal but distinct instance still counts
                // as a change and raises both notifications.
                if (ReferenceEquals(value, selectedDocument)) return;
                selectedDocument = value;
                RaisePropertyChanged(SelectedDocumentProperty);
                RaisePropertyChanged(BrowserHeaderProperty);
            }
        }

        public virtual Contractor  SelectedContractor
        {
            get => selectedContractor;
            set
            {
                if (ReferenceEquals(value, selectedContractor)) return;
                selectedContractor = value;
                RaisePropertyChanged(SelectedContractorProperty);
                RaisePropertyChanged(BrowserHeaderProperty);
            }
        }

        public virtual string BrowserHeader
        {
            get
            {
                // The resource text for the current culture serves as a format string, with the
                // contractor name as its only argument.
                if (SelectedContractor != null)
                    return string.Format(DocumentStrings.ResourceManager.GetString("PaymentContractorHeader", ApplicationContext.CurrentCulture), SelectedContractor.Name);
                return string.Format(DocumentStrings.ResourceManager.GetString("PaymentDocumentHistoryHeader", ApplicationContext.CurrentCulture), SelectedDocument.DocumentNumber);
            }
        }
    }
}
