using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.Service;
using Microsoft.Expression.Interactivity.Core;

namespace CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels
{
    /// <summary>
    /// View model of the window that prints labels for the positions checked in a document. The
    /// sheet and label project are chosen here; Continue prints one label per unit of each
    /// position that comes from the offer.
    /// </summary>
    public class LabelProjectChooserViewModel : NotifyObjectBase
    {
        private readonly IOfferItemService offerItemService;
        private readonly IPlantService plantService;

        public LabelProjectChooserViewModel(Func<PrintingLabelsViewModel> createPrinting, IOfferItemService offerItemService, IPlantService plantService)
        {
            this.offerItemService = offerItemService;
            this.plantService = plantService;
            Printing = createPrinting();
            SelectedPositions = new List<DocumentPosition>();
        }

        /// <summary>
        /// Holds the chosen sheet and label project, and prints.
        /// </summary>
        public PrintingLabelsViewModel Printing { get; private set; }

        public AdvancedWindow DisplayingWindow { get; set; }

        public List<DocumentPosition> SelectedPositions { get; set; }

        public ICommand ContinueCommand
        {
            get { return new ActionCommand(Continue); }
        }

        private void Continue()
        {
            if (string.IsNullOrEmpty(Printing.SelectedLabelProject))
            {
                InteractionHelper.ShowWarningMessage("Należy wybrać projekt etykiety.");
                return;
            }

            foreach (var position in SelectedPositions)
            {
                // Only positions taken from the offer carry an offer item to fill the label.
                if (position.OfferItemId == null) continue;
                var offerItem = offerItemService.GetOfferItemById(position.OfferItemId.Value);
                // Plants are reloaded so that the label gets the full plant data.
                if (offerItem.Product.IsPlant > 0)
                    offerItem.Product = plantService.GetPlantById(offerItem.Product.Id.GetValueOrDefault());
                Printing.AddLabel(offerItem, Convert.ToInt32(position.Quantity));
            }

            Printing.PrintLabels();
            DisplayingWindow.Close();
        }
    }
}
