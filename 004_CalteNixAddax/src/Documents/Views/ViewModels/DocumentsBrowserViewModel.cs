/*
 * Holds the contractor selected in a documents browser and the browser's header text, and raises
 * change notifications through NotifyObjectBase. Changing SelectedContractor also raises the
 * header notification, so a header bound to the contractor is read again.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class DocumentsBrowserViewModel : NotifyObjectBase
    {
        /// <summary>
        /// These names are passed to RaisePropertyChanged. Each must match its property's name, or
        /// bound controls are not refreshed.
        /// </summary>
        public const string SelectedContractorProperty = "SelectedContractor";
        public const string BrowserHeaderProperty = "BrowserHeader";

        private string browserHeader;
        private Contractor selectedContractor;

        public virtual Contractor SelectedContractor
        {
            get
            {
                return selectedContractor;
            }
            set
            {
                if (value == selectedContractor)
                    return;
                selectedContractor = value;
                RaisePropertyChanged(SelectedContractorProperty);
                RaisePropertyChanged(BrowserHeaderProperty);
            }
        }

        public virtual string BrowserHeader
        {
            get
            {
                return browserHeader;
            }

            set
            {
                if (value == browserHeader)
                    return;
                browserHeader = value;
                RaisePropertyChanged(BrowserHeaderProperty);
            }
        }
    }
}
