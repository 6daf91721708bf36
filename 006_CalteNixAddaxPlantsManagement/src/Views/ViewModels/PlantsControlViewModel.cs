/*
 * View model for the plant catalogue table. It keeps the injected plant list as CurrentList and
 * filters the base class's view by plant type, search text and an optional condition built in a
 * filter dialog. It exposes commands that open edit windows, copy, delete, show pictures and
 * export. Each command property builds a new ActionCommand on every read. Changing
 * SelectedPlantType or UseFilter refreshes the view, which reruns ViewFilter for every item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Services;
using Microsoft.Expression.Interactivity.Core;
using log4net;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.PlantsManagement.Views.ViewModels
{
    public class PlantsControlViewModel : AdvancedUserControlViewModel<Plant>
    {
        /// <summary>
        /// The change notice for SelectedPlant is raised under the name SelectedOfferItem, so
        /// bindings must listen for that name.
        /// </summary>
        public const string SelectedPlantProperty = "SelectedOfferItem";
        public const string SelectedPlantTypeProperty = "SelectedPlantType";
        public const string UseFilterProperty = "UseFilter";

        private static readonly ILog Log = LogManager.GetLogger(typeof(PlantsControlViewModel));

        private PlantTypes selectedPlantType;
        private bool useFilter;
        private Plant selectedPlant;
        /// <summary>
        /// Holds the condition from the last accepted filter dialog. It is null until a dialog is
        /// accepted, and it applies only while UseFilter is true.
        /// </summary>
        private IPlantGroupCondition catalogueCondition;
        private Func<PlantEditView> createPlantEditView;
        private IPlantService plantService;
        private IOfferItemService offerItemService;

        public PlantsControlViewModel(ExportHelper exportHelper, IPlantService plantService, IOfferItemService offerItemService, PlantList plantList, Func<PlantEditView> createPlantEditView) : base(exportHelper)
        {
            this.plantService = plantService;
            this.offerItemService = offerItemService;
            CurrentList = plantList;
            this.createPlantEditView = createPlantEditView;
        }

        public ICommand AddCatalogueItemCommand
        {
            get { return new ActionCommand(AddCatalogueItem); }
        }

        public ICommand RemovePlantButtonCommand
        {
            get { return new ActionCommand(RemoveCatalogueItem); }
        }

        public ICommand CopyCatalogueItemCommand
        {
            get { return new ActionCommand(CopyCatalogueItem); }
        }

        /// <summary>
        /// Opens the edit window on a copy of the selected plant. The copy gets a fresh empty
        /// Pictures list, so it does not share the original's list.
        /// </summary>
        private void CopyCatalogueItem()
        {
            if (SelectedPlant == null) return;
            var plantEditView = createPlantEditView();
            var plantCopy = new Plant();
            plantCopy.CopyValuesFrom(SelectedPlant);
            plantCopy.Pictures = new List<PlantPicture>();
            plantEditView.SetPlantForEdit(plantCopy);
            var pvm = (PlantEditViewModel) plantEditView.DataContext;
            // Both the view model and the window are switched out of edit mode, so saving the copy
            // goes through the create path.
            pvm.InCreateMode = true;
            plantEditView.isEditMode = false;
            plantEditView.Show();
        }

        public ICommand ExportCatalogueCommand
        {
            get
            {
                return new ActionCommand(
                    () =>
                        {
                            // The file name is relative, so the file lands in the process's
                            // current directory and is overwritten on each export.
                            using (TextWriter tw = new StreamWriter("wszystkie_katalog.txt"))
                            {
                                // The header row is nine tabs, which gives ten empty columns.
                                tw.WriteLine("\t\t\t\t\t\t\t\t\t");
                                // Only plants that pass the view's current filter are exported, in
                                // the view's order, and Pbr plants are skipped.
                                foreach (Plant plant in CurrentView.View)
                                {
                                    if (plant.Pbr) continue;
                                    string plants = "";
                                    // The checks are not exclusive. An evergreen Leafy plant
                                    // gets " zimozielonelisciaste" and then " lisciaste", so its
                                    // category cell reads " zimozielonelisciaste lisciaste".
                                    if (plant.Evergreen && plant.PlantType == PlantTypes.Leafy) plants += " zimozielonelisciaste";
                                    if (plant.PlantType  == PlantTypes.Climber) plants += " pnacza";
                                    if (plant.PlantType == PlantTypes.Herb) plants += " ziola";
                                    if (plant.PlantType == PlantTypes.Grass) plants += " trawy";
                                    if (plant.PlantType == PlantTypes.Perennial) plants += " byliny";
                                    if (plant.PlantType == PlantTypes.Ericaceous) plants += " wrzosowate";
                                    if (plant.PlantType == PlantTypes.Leafy) plants += " lisciaste";
                                    if (plant.PlantType == PlantTypes.ConiferousGrafted) plants += " iglasteszczepione";
                                    if (plant.PlantType == PlantTypes.Coniferus) plants += " iglaste";
                                    StringBuilder builder = new StringBuilder();
                                    builder.Append(plant.ProductName + "\t");
                                    builder.Append(plant.PolishName + "\t");
                                    builder.Append(plant.Description + "\t");
                                    builder.Append(plants + "\t");
                                    // Every row has six tab-terminated cells: two names,
                                    // description, category, then two picture paths ordered by
                                    // PictureNumber. A missing picture leaves its cell empty, so a
                                    // plant with one picture gets its path followed by an empty
                                    // cell.
                                    if (plant.Pictures.Count > 0)
                                    {
                                        var ordered = plant.Pictures.OrderBy(plp => plp.PictureNumber).ToList();
                                        builder.Append(ordered[0].PicturePath + "\t");
                                        if (plant.Pictures.Count > 1)
                                        {
                                            builder.Append(ordered[1].PicturePath + "\t");
                                        } else
                                        {
                                            builder.Append("\t");
                                        }
                                    }
                                    else
                                    {
                                        builder.Append("\t\t");
                                    }
                                    
                                    tw.WriteLine(builder.ToString());
                                }
                            }
                        });
            }
        }

        public override string ControlName
        {
            get { return "PlantsTable"; }
        }


        /// <summary>
        /// A plant is rejected first on a type mismatch, then by the base class's search check,
        /// then by the catalogue condition while UseFilter is on. Only a plant that passes all
        /// three is accepted.
        /// </summary>
        protected override void ViewFilter(object sender, FilterEventArgs e)
        {
            var plant = e.Item as Plant;

            // PlantTypes.ShowAll means no type restriction.
            if(SelectedPlantType != PlantTypes.ShowAll)
            {
                if(SelectedPlantType != plant.PlantType)
                {
                    e.Accepted = false;
                    return;
                }
            }
            
            // When ContainsSearchTerm returns false, this method returns without setting Accepted
            // itself.
            if (!ContainsSearchTerm(e, plant.ToString())) return;
            // The stored condition is cast to PlantCondition, so it must be of that type.
            if (catalogueCondition != null && UseFilter)
                if (!((PlantCondition)catalogueCondition).Verify(plant))
                {
                    e.Accepted = false;
                    return;
                }
            e.Accepted = true;
        }

        public Plant SelectedPlant
        {
            get { return selectedPlant; }
            set
            {
                selectedPlant = value;
                RaisePropertyChanged(SelectedPlantProperty);
            }
        }


        /// <summary>
        /// In the demo version adding is refused once the list holds more than 50 items. Because
        /// the test is Count &gt; 50, a list of exactly 50 can still grow to 51.
        /// </summary>
        private void AddCatalogueItem()
        {
            if (ApplicationContext.IsDemoVersion)
                if (CurrentList.Items.Count > 50)
                {
                    InteractionHelper.ShowInformationMessage(
                        "Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 roślin do katalogu.");
                    return;
                }
            var plantEditView = createPlantEditView();
            plantEditView.Show();
        }

        /// <summary>
        /// Deletion is allowed only when the plant has exactly one offer item and that item is
        /// already Deleted. Zero items, several items, or an active item all show the warning.
        /// After confirmation the method deletes the picture files, then the offer item, then the
        /// plant, and then publishes the deletion notices.
        /// </summary>
        private void RemoveCatalogueItem()
        {
            if (SelectedPlant == null) return;
            IList<OfferItem> offerItem = offerItemService.GetOfferItemByProduct(SelectedPlant);
            if (offerItem.Count != 1 || offerItem.Single().ActivityStatus != OfferActiveTypes.Deleted)
            {
                InteractionHelper.ShowWarningMessage("Aby usunąć roślinę należy usunąć ją najpierw z oferty.");
                return;
            }
            else
            {
                if (!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz usunąć wybraną roślinę? Utraconych danych nie będzie można odzyskać!")) return;
            }
            try
            {
                // The plant is reloaded by id to get its Pictures. A null id becomes 0.
                var fullPlant = plantService.GetPlantById(SelectedPlant.Id.GetValueOrDefault());
                foreach (var plantPicture in fullPlant.Pictures)
                {
                    if (File.Exists(plantPicture.GetFullPicturePath()))
                    {
                        File.Delete(plantPicture.GetFullPicturePath());
                    }
                }
                // The files are deleted before the database rows. If an exception occurs after
                // that, the files stay deleted, and the catch only logs it and shows a message.
                offerItemService.DeleteOfferItem(offerItem.Single());
                plantService.DeletePlant(SelectedPlant.Id.GetValueOrDefault());
                // The offer item is published first, then the plant both as Product and as its own
                // type, so listeners for either type see the deletion.
                UpdatesNotifier.PublishDeleted(offerItem.Single(), true);
                UpdatesNotifier.PublishDeleted<Product>(SelectedPlant, true);
                UpdatesNotifier.PublishDeleted(SelectedPlant, true);
                SelectedPlant = null;
            }
            catch (Exception ex)
            {
                Log.Error("Przy usuwaniu rośliny:", ex);
                MessageBox.Show("Nie udało się poprawnie usunąć rośliny!.");
            }
           
            // The view is refreshed whether or not the deletion succeeded.
            CurrentView.View.SafeRefresh();
        }

        private void ShowPictureViewer()
        {
            if (SelectedPlant != null)
            {
                var w = new PictureViewer();
                var vm = w.DataContext as PictureViewerViewModel;
                vm.Pictures = SelectedPlant.Pictures;
                w.Show();
            }
        }

        public ICommand FilterButtonCommand
        {
            get
            {
                return new ActionCommand(ShowFilterView);
            }
        }

        /// <summary>
        /// ShowDialog blocks until the dialog closes. If the dialog was not aborted, its condition
        /// replaces the old one and UseFilter is turned on. When UseFilter was already true its
        /// setter does not refresh, so the explicit Refresh below is what applies the new
        /// condition.
        /// </summary>
        private void ShowFilterView()
        {
            var plantFilter = new PlantFilterView();
            plantFilter.ShowDialog();
            var entity = ((PlantFilterViewModel)plantFilter.DataContext).CurrentEntity;
            if(entity.IsAborted == false)
            {
                catalogueCondition = null;
                catalogueCondition = entity.CreatedCondition;
                UseFilter = true;
            }
            CurrentView.View.Refresh();
        }

        public PlantTypes SelectedPlantType
        {
            get { return selectedPlantType; }
            set
            {
                // An equal value returns early, so it causes no refresh and no change notice.
                if (value == selectedPlantType) return;
                selectedPlantType = value;
                CurrentView.View.SafeRefresh();
                RaisePropertyChanged(SelectedPlantTypeProperty);
            }
        }

        public LocalizedEnumSource<PlantTypes> ShowPlantTypes
        {
            get
            {
                // Reading this property resets the type filter to ShowAll, so every binding read
                // clears the current type selection.
                SelectedPlantType = PlantTypes.ShowAll;
                return new LocalizedEnumSource<PlantTypes>(Application.Current.Resources["LanguageManager"] as LanguageManager);
            }
        }

        public ActionCommand ShowPictureViewerCommand
        {
            get { return new ActionCommand(ShowPictureViewer); }
        }

        public ICommand EditPlantCommand
        {
            get { return new ActionCommand(EditPlant); }
        }

        /// <summary>
        /// The plant is reloaded by id before editing rather than passing the table row.
        /// </summary>
        public void EditPlant()
        {
            if(SelectedPlant == null)return;
            var plantEditView = createPlantEditView();
            plantEditView.SetPlantForEdit(plantService.GetPlantById(SelectedPlant.Id.GetValueOrDefault()));
            plantEditView.Show();
        }

        public virtual bool UseFilter
        {
            get { return useFilter; }

            set
            {
                if (value == useFilter) return;
                useFilter = value;
                RaisePropertyChanged(UseFilterProperty);
                CurrentView.View.Refresh();
            }
        }
    }
}
