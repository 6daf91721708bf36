/*
 * Backs a label designer: the user picks a sheet layout, then builds, loads, saves or deletes
 * label designs on a shared LabelProjectCanvas. Choosing a sheet layout by name reloads the
 * matching label projects, sizes the canvas from the sheet's XML, and decides whether the sheet is
 * a contractor sheet. That choice sets ContractorProject, which later limits the element list and
 * decides whether the chooser dialog offers contractors or plant offer items. Commands and the
 * chooser result write into the canvas. Canvas selection changes are passed on as SelectedControl
 * notifications so bound views can follow the selected element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalteNix.Addax.Contractors.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Providers;
using CalteNix.Addax.PlantsManagement.Printing.Views;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.Users;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels
{
    public class LabelDesignViewModel:NotifyObjectBase
    {
        const string CurrentProjectCanvasProperty = "CurrentProjectCanvas";
        const string SelectedOfferItemProperty = "SelectedOfferItem";
        const string SelectedControlProperty = "SelectedControl";
        const string LoadedProjectProperty = "LoadedProject";
        public const string ElementsNamesProperty = "ElementsNames";
        public const string LabelProjectsProperty = "LabelProjects";
		public const string SelectedContractorProperty = "SelectedContractor";

        LabelProjectCanvas currentProjectCanvas;
        OfferItem selectedOfferItem;
        string selectedLabelProject;
        string selectedPageProject;
        IList<string> pageProjects;
        IList<string> labelProjects;

        string selectedElementName;
        /// <summary>
        /// The label project most recently loaded into the canvas; DeleteProject acts on this
        /// rather than on the selected name, and it is cleared after a deletion.
        /// </summary>
        LabelProject loadedProject;

        Func<ChooserView> createChooser;
        OfferItemList offerItemList;
        ILabelProjectService labelProjectService;
        IPageProjectService pageProjectService;
        IPlantService plantService;
        IEnumerable<string> elementsNames;

        ClientList contractorList;

		Contractor selectedContractor;

        /// <summary>
        /// Services and lists are only stored here; the canvas comes from the factory and is sized
        /// to a 400 by 500 design area before any sheet layout is chosen.
        /// </summary>
        public LabelDesignViewModel(Func<ChooserView> createChooser
            ,OfferItemList offerItemList 
            ,ClientList contractorList
            ,Func<LabelProjectCanvas> createLabelProjectCanvas
            ,ILabelProjectService labelProjectService
            ,IPageProjectService pageProjectService
            ,IPlantService plantService)
        {
            this.createChooser = createChooser;
            this.offerItemList = offerItemList;
            this.labelProjectService = labelProjectService;
            this.pageProjectService = pageProjectService;
            this.plantService = plantService;
            this.contractorList = contractorList;

            PageProjects = pageProjectService.GetListOfNames();
            // Assigning through the property runs its setter, which applies layout settings and
            // hooks selection forwarding; that is why Width and Height are set afterwards on the
            // same instance.
            CurrentProjectCanvas = createLabelProjectCanvas();
            CurrentProjectCanvas.Width = 400;
            CurrentProjectCanvas.Height = 500;

            // Without the Plus module, one provider name is removed from the returned list so that
            // element cannot be offered.
            var names = ProvidersFactory.ProvidersNames;
            if(!ApplicationContext.PlusModuleLoaded)
                names.Remove("Kod kreskowy EAN13");
            this.ElementsNames = names;
        }

        /// <summary>
        /// Each read builds a new command; nothing happens until a label project name is selected.
        /// </summary>
        public ICommand LoadProjectCommand
        {
            get
            {
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(() =>
                    {
                        if (String.IsNullOrEmpty(SelectedLabelProjectName))
                            return;

                        // The label design is loaded together with the currently selected sheet
                        // layout, so the sheet should be chosen first for its dimensions to apply.
                        CurrentProjectCanvas.LoadProject(labelProjectService.GetLabelProject(SelectedLabelProjectName),
                                                         pageProjectService.GetPageProject(SelectedPageProjectName), false);
                        LoadedProject = labelProjectService.GetLabelProject(SelectedLabelProjectName);
                        RaisePropertyChanged(CurrentProjectCanvasProperty);
                    });
            }
        }

        /// <summary>
        /// Removes the canvas's current element only after the user confirms; the canvas decides
        /// which element that is.
        /// </summary>
        public ICommand DeleteElement
        {
            get 
            {
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(() =>
                    {
                        if (InteractionHelper.ShowConfirmationQuestion("Czy chcesz usunąć wybrany element?",
                                                                       InteractionHelper.ConfirmationType.YesNo))
                            CurrentProjectCanvas.RemoveControl();
                    });
            }
        }

        /// <summary>
        /// Does nothing unless a project was loaded; after confirmation it deletes the stored XML
        /// by the loaded project's name.
        /// </summary>
        public ICommand DeleteProject
        {
            get
            {
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(() =>
                    {
                        if (LoadedProject != null)
                            if (InteractionHelper.ShowConfirmationQuestion(
                                "Czy na pewno chcesz usunąć projekt '" +
                                LoadedProject.Name + "'?",
                                InteractionHelper.ConfirmationType.YesNo))
                            {
                                labelProjectService.DeleteLabelProjectXml(
                                    LoadedProject.Name);
                                // The selection is cleared only when it still points at the
                                // deleted project, leaving any other selection intact.
                                if (SelectedLabelProjectName == LoadedProject.Name)
                                    SelectedLabelProjectName = null;
                                LoadedProject = null;
                                // Reassigning the same value re-runs the setter, which re-reads
                                // the label project list for the sheet so the deleted name drops
                                // out.
                                SelectedPageProjectName = SelectedPageProjectName;
                            }
                    });
            }
        }

        /// <summary>
        /// Builds a provider for the chosen element name and adds it to the canvas; a blank or
        /// whitespace-only name only shows a message.
        /// </summary>
        public ICommand AddElementCommand
        {
            get
            {
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(() =>
                    {
                        if (string.IsNullOrWhiteSpace(SelectedElementName))
                        {
                            InteractionHelper.ShowInformationMessage("Należy wybrać jaką kontrolkę należy dodać do projektu.");
                        }
                        else
                        {
                            var provider = ProvidersFactory.GetProvider(SelectedElementName);
                            // When an offer item has been chosen, the new element receives it as
                            // data; otherwise the element is added without data.
                            if (SelectedOfferItem != null)
                                provider.Data = SelectedOfferItem;
                            CurrentProjectCanvas.AddControl(provider);
                        }
                    });
            }
        }

        public ICommand ChooseOfferPositionCommand
        {
            get
            {
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(ChooseOfferPosition);
            }
        }

        /// <summary>
        /// Returns true only when a design was written. It stops without saving on an empty project
        /// name, on a declined confirmation, or when the user declines to replace an existing
        /// project.
        /// </summary>
        public bool SaveProject()
        {
            if (String.IsNullOrEmpty(CurrentProjectCanvas.ProjectName))
            {
                InteractionHelper.ShowWarningMessage("Należy wprowadzić nazwę projektu.");
                return false;
            }
            if (InteractionHelper.ShowConfirmationQuestion("Czy na pewno zapisać projekt?",InteractionHelper.ConfirmationType.YesNo))
            {
                if (labelProjectService.ExistProjectName(CurrentProjectCanvas.ProjectName))
                {
                    if (!InteractionHelper.ShowConfirmationQuestion("Projekt o podanej nazwie istnieje czy chcesz go zastąpić?",InteractionHelper.ConfirmationType.YesNo))
                        return false;
                }
                // Replacing keeps the stored record found by name and overwrites its XML; when
                // none is found a new LabelProject is created.
                var new_obj = labelProjectService.GetLabelProject(CurrentProjectCanvas.ProjectName) ?? new LabelProject();
                new_obj.Name = CurrentProjectCanvas.ProjectName;
                new_obj.Xml = CurrentProjectCanvas.CreateDesignXml().OuterXml;
                labelProjectService.SaveLabelProjectXml(new_obj);
                return true;
            }
            return false;
        }

        public OfferItem SelectedOfferItem
        {
            get { return selectedOfferItem; }
            set
            {
                selectedOfferItem = value;
                RaisePropertyChanged(SelectedOfferItemProperty);
            }
        }

        public Contractor SelectedContractor
        {
            get { return selectedContractor; }
            set
            {
                selectedContractor = value;
                RaisePropertyChanged(SelectedContractorProperty);
            }
        }

        public LabelProjectCanvas CurrentProjectCanvas
        {
            get { return currentProjectCanvas; }
            // Every assignment styles the new canvas and subscribes to its PropertyChanged, so a
            // change of its SelectedProvider raises SelectedControl on this view model.
            set
                    {
                        currentProjectCanvas = value;
                        currentProjectCanvas.Margin = new System.Windows.Thickness(2);
                        currentProjectCanvas.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        currentProjectCanvas.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                        currentProjectCanvas.ClipToBounds = true;
                        currentProjectCanvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                        currentProjectCanvas.PropertyChanged += (s, arg) =>
                                                                    {
                                                                        if (arg.PropertyName == "SelectedProvider")
                                                                            RaisePropertyChanged(SelectedControlProperty);
                                                                    };
                        RaisePropertyChanged(CurrentProjectCanvasProperty);
                    }
        }

        /// <summary>
        /// Reads straight from the canvas, so it has no field; it is null while no canvas is set.
        /// </summary>
        public IContentProvider SelectedControl
        {
            get
            {
                if (CurrentProjectCanvas != null)
                {
                    return CurrentProjectCanvas.SelectedProvider;
                }
                return null;
            }
        }

        public string SelectedElementName
        {
            get { return selectedElementName; }
            set
            {
                selectedElementName = value; 
                RaisePropertyChanged("SelectedElementName");
            }
        }

        public virtual IEnumerable<string> ElementsNames
                {
                    get { return elementsNames; }
                    set
                    {
                        // Equals here compares references for lists, so assigning a new list
                        // instance always raises the notification, even with the same names.
                        if (Equals(value, elementsNames)) return;
                        elementsNames = value;
                        RaisePropertyChanged(ElementsNamesProperty);
                    }
                }

        public string SelectedLabelProjectName
        {
            get { return selectedLabelProject; }
            set
            {
                selectedLabelProject = value; 
                RaisePropertyChanged("SelectedLabelProjectName");
            }
        }

        /// <summary>
        /// Setting a sheet layout drives most of the screen: label project list, canvas dimensions,
        /// offered elements and the contractor flag.
        /// </summary>
        public string SelectedPageProjectName
        {
            get { return selectedPageProject; }
            set
            {
                selectedPageProject = value; 
                LabelProjects = labelProjectService.GetListOfProjectsFor(selectedPageProject);
                var doc = new System.Xml.XmlDocument();
                // Fetches the sheet layout by the new name and parses its stored XML to get the
                // label dimensions for the canvas.
                doc.LoadXml(pageProjectService.GetPageProject(selectedPageProject).Xml);
                var page_visual = new PageProjectVisual(doc,selectedPageProject);
                CurrentProjectCanvas.SetLabelDimensions(page_visual);
                // A contractor sheet offers exactly two elements, a contractor address and a
                // custom text; any other sheet offers the full provider list, again without the
                // Plus-only entry.
                if (page_visual.ContractorsPage)
                {
                    ElementsNames = new List<string>
                                        {
                                            new ContractorAddressProvider(null, false).DisplayAs,
                                            new CustomTextProvider(null, false).DisplayAs
                                        };
                    ContractorProject = true;
                }
                else
                {
                    var names=ProvidersFactory.ProvidersNames;
                    if (!ApplicationContext.PlusModuleLoaded)
                        names.Remove("Kod kreskowy EAN13");
                    this.ElementsNames = names;
                    ContractorProject = false;
                }
                RaisePropertyChanged("SelectedPageProjectName");
            }
        }

        /// <summary>
        /// Set only by the sheet layout setter and read by ChooseOfferPosition; it does not raise
        /// change notifications.
        /// </summary>
        public bool ContractorProject { get; set; }

        public IList<string> PageProjects
        {
            get { return pageProjects; }
            set 
            { 
                pageProjects = value;
                RaisePropertyChanged("PageProjects");
            }
        }

        public IList<string> LabelProjects
        {
            get { return labelProjects; }
            set
            {
                labelProjects = value; 
                RaisePropertyChanged(LabelProjectsProperty);
            }
        }

        /// <summary>
        /// Opens a modal chooser and applies the first selected entry to the canvas. The list
        /// depends on ContractorProject: all contractors, or only offer items whose product has
        /// IsPlant above zero. If nothing is selected, the previous selection is kept.
        /// </summary>
        public void ChooseOfferPosition()
        {
            var model = createChooser();
            if (ContractorProject)
                model.SetSelectionList(contractorList.Items.ToList(),false);
            else
            {
                model.SetSelectionList(offerItemList.Items.Where(it=>it.Product.IsPlant>0).ToList(), false);
            }
            model.ShowDialog();
            
            if (ContractorProject)
            {
                // The chooser's DataContext is cast to ChooserViewModel to read its selection.
                var items=((ChooserViewModel) model.DataContext).SelectedContractors;
                if (items.Count <= 0) return;
                SelectedContractor = items.First();
                CurrentProjectCanvas.RefreshDesignData(SelectedContractor);
            }
            else
            {
                var items = ((ChooserViewModel)model.DataContext).SelectedOfferItems;
                if (items.Count <= 0) return;
                SelectedOfferItem = items.First();
                // The chosen item's product is replaced with the plant fetched by its Id, using 0
                // when the Id is null, before the canvas refreshes its data.
                SelectedOfferItem.Product = plantService.GetPlantById(SelectedOfferItem.Product.Id ?? 0);
                CurrentProjectCanvas.RefreshDesignData(SelectedOfferItem);
            }
        }

        public LabelProject LoadedProject
        {
            get { return loadedProject; }
            set
            {
                loadedProject = value; 
                RaisePropertyChanged(LoadedProjectProperty);
            }
        }
    }
}
