/*
 * Adds a plant-type filter to the offer item list. FilterControl supplies a ComboBox of localized
 * plant types, and any change of selection refreshes UsedView's view. That refresh calls
 * AdditionalFilterAction once for each offer item, along with the combo, to decide whether the
 * item stays visible.
 */
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.Entities;
using System.Windows.Controls;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.PlantsManagement.Entities;
using System.Windows;
namespace CalteNix.Addax.PlantsManagement.Controls
{
    class PlantsAdditionalOfferFilter : PlantAdditionalFilter
    {
        public override bool ModulePresent
        {
            get { return true; }
        }

        public override UIElement FilterControl
        {
            // Every read builds a new ComboBox starting at ShowAll, so callers should read
            // it once and keep the instance.
            get 
            {
                // SelectedValuePath "Key" makes SelectedValue the PlantTypes value, while "Value"
                // is the localized text that is shown.
                ComboBox typeCombo = new ComboBox()
                {
                    MinWidth = 120,
                    ItemsSource = ShowPlantTypes.Values,
                    Margin = new System.Windows.Thickness(5, 5, 5, 5),
                    SelectedValue = PlantTypes.ShowAll,
                    SelectedValuePath = "Key",
                    DisplayMemberPath = "Value"
                };
                // Refresh re-evaluates the filter for every item, reading the combo's current
                // selection.
                typeCombo.SelectionChanged += (s, arg) =>
                    {
                        this.UsedView.View.Refresh();
                    };

                return typeCombo;
            }
        }

        /// <summary>
        /// A new source is built on every read, so the language is the culture current at the
        /// moment FilterControl is read.
        /// </summary>
        public CalteNix.Addax.Enumerations.LocalizedEnumSource<PlantTypes> ShowPlantTypes
        {
            get
            {
                return new CalteNix.Addax.Enumerations.LocalizedEnumSource<PlantTypes>(new Tools.LanguageManager()
                {
                    CurrentCulture = Users.ApplicationContext.CurrentCulture
                }, false);
            }
        }
        

        /// <summary>
        /// filterControl must be the ComboBox returned by FilterControl, because its SelectedValue
        /// is cast to PlantTypes.
        /// </summary>
        public override bool AdditionalFilterAction(UIElement filterControl, OfferItem offerItem)
        {
            var combo = filterControl as ComboBox;
            // ShowAll means no filtering, so every item passes, including ones without a
            // product.
            if ((PlantTypes)combo.SelectedValue == PlantTypes.ShowAll) return true;
            if (offerItem == null || offerItem.Product == null) return false;
            // Only products flagged with IsPlant above zero are cast to Plant and compared by
            // type; every other product is hidden.
            if(! (offerItem.Product.IsPlant > 0)) return false;

            Plant plant = offerItem.Product as Plant;

            return plant.PlantType == (PlantTypes)combo.SelectedValue;
        }
    }
}
