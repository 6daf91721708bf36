using CalteNix.Addax.Controls;
using CalteNix.Addax.PlantsManagement.Plants;

namespace CalteNix.Addax.PlantsManagement.Views.ViewModels
{
    /// <summary>
    /// View model of the plant filter window. The filter starts aborted; only Save marks it as
    /// accepted, so closing the window any other way leaves the catalogue condition unchanged.
    /// </summary>
    public class PlantFilterViewModel : EntityViewModel<PlantFilter>
    {
        public PlantFilterViewModel()
        {
            CurrentEntity = new PlantFilter();
        }

        public override bool SaveCommandAction()
        {
            CurrentEntity.IsAborted = false;
            return true;
        }
    }
}
