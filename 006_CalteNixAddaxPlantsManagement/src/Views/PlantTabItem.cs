/*
 * Defines the main tab that hosts a PlantsControl as its content, with a header read from the
 * plant resources for the current thread culture and a style loaded from the shared TabItemStyle
 * resource.
 */
using System.Collections.Generic;
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.Views.ViewCreators;
using System.Threading;

namespace CalteNix.Addax.PlantsManagement.Views
{
  public class PlantTabItem : MainTabItem
  {
    public PlantTabItem(PlantsControl plantsControl)
    {
      this.Header = PlantsStrings.ResourceManager.GetString("PlantsCatalogue",Thread.CurrentThread.CurrentCulture);
      this.Content = plantsControl;
      this.Style =  (Style)ControlHelper.GetResource<Style>(@"/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
    }

    public override string TabItemName
    {
      get { return "PlantTabItem"; }
    }

    public override int TabItemIndex
    {
      get { return 90; }
    }

    /// <summary>
    /// A new list is built on each read, holding only the browse right; the edit right is required
    /// separately by individual buttons in PlantsControl.
    /// </summary>
    public override List<AccessRight> RequiredAccessRights
    {
      get { return new List<AccessRight>() { PlantsAccessRights.GetPlantsBrowseAccessRight() }; }
    }
  }
}
