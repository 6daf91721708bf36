/*
 * Code-behind for the plant catalogue view. The constructor sets the view model as DataContext,
 * registers three named panels and places four command buttons into them, each with a required
 * access right. Event handlers fill the detail text boxes, description and image when the grid
 * selection changes, and forward double-clicks and the Enter key to view model commands.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Documents;
using CalteNix.Addax.PlantsManagement.Controls.ViewModels;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Views.ViewModels;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.PlantsManagement.Controls;

namespace CalteNix.Addax.PlantsManagement.Views
{
  /// <summary>
  /// Interaction logic for PlantsControl.xaml
  /// </summary>
  public partial class PlantsControl
  {

    public PlantsControl(PlantsControlViewModel viewModel)
    {
      // InitializeComponent must run first so the named panels, grid and image exist before they
      // are registered or used.
      this.InitializeComponent();

      DataContext = viewModel;

      Style resourceStyle = (Style)Helpers.ControlHelper.GetResource<Style>(@"/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

      // These keys are the region names passed to RegisterButtonInRegion below.
      registeredStackPanels.Add("AllPlantsPanel", AllPlantsPanel);
      registeredStackPanels.Add("PlantsPanel", PlantsPanel);
      registeredStackPanels.Add("PlantsPanelRight", PlantsPanelRight);

      // Add, copy and delete change the catalogue and need the edit right; Open on the right panel
      // needs only the browse right.
      base.RegisterButtonInRegion("PlantsPanel", "AddCatalogueItemCommand", PlantsStrings.AddPlant, resourceStyle, PlantsAccessRights.GetPlantsEditAccessRight());
      base.RegisterButtonInRegion("PlantsPanel", "CopyCatalogueItemCommand", PlantsStrings.CopyPlant, resourceStyle, PlantsAccessRights.GetPlantsEditAccessRight());
      base.RegisterButtonInRegion("PlantsPanel", "RemovePlantButtonCommand", PlantsStrings.DeletePlant, resourceStyle, PlantsAccessRights.GetPlantsEditAccessRight());
      base.RegisterButtonInRegion("PlantsPanelRight", "EditPlantCommand", DocumentStrings.ResourceManager.GetString("Open", ApplicationContext.CurrentCulture), resourceStyle, PlantsAccessRights.GetPlantsBrowseAccessRight());
      

    }

    private void PlantImage_OnMouseDown(object sender, MouseButtonEventArgs e)
      {

      // Only a double click (ClickCount 2) opens the picture viewer. The cast assumes DataContext
      // is still the view model set in the constructor.
      if (e.ClickCount==2)
      {
        ((PlantsControlViewModel)DataContext).ShowPictureViewerCommand.Execute(null);
      }
    }

    private void plantListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // The shown image is cleared before the edit command runs.
      plantImage.Source = null;
      ((PlantsControlViewModel)DataContext).EditPlantCommand.Execute(null);
    }

    private void plantListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // SelectedIndex -1 means nothing is selected, so the detail fields keep their previous
      // values.
      if (PlantDataGrid.SelectedIndex == -1) return;
      Plant selectedPlant = (Plant)PlantDataGrid.SelectedItem;
      latinNameTextBox.Text = selectedPlant.ProductName;
      polishNameTextBox.Text = selectedPlant.PolishName;
      descriptionTextBox.Text = selectedPlant.Description; 
      plantImage.Source = null;

       // Each selection gets a new description view model with all parts visible, bound to
       // PictureDescription.
       var imageDescriptionViewModelList = new ImageDescriptionViewModel();
       imageDescriptionViewModelList.ContentPlant = selectedPlant;
       imageDescriptionViewModelList.Configuration = new ImageDescriptionConfiguration();
       imageDescriptionViewModelList.Configuration.AllVisible= true;

        PictureDescription.DataContext = imageDescriptionViewModelList;
      
        // Pictures are sorted before index 0 is read, so the first picture in sorted order is
        // displayed; with no pictures the image stays empty.
        selectedPlant.SortPictures();

        try
        {
          plantImage.Source = selectedPlant.Pictures.Count > 0 ? selectedPlant.Pictures[0].GetPictureAsImageSource() : null;
        }
        catch(Exception)
        {
          // If loading the picture throws, a message box is shown and the image stays null because
          // it was cleared above.
          MessageBox.Show("Nie znaleziono odpowiedniego pliku ze zdjęciem sprawdź poprawność katalogu ze zdjęciami");
        }
    
    }
    private void IfEnterKeyPressed(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {

        // Focus leaves the text box before searching, so a binding that updates on lost focus has
        // already passed the typed text to the view model.
        SearchButton.Focus();
        ((PlantsControlViewModel)DataContext).SearchCommand.Execute(null);
      }
    }
  }
}
