/*
 * A CheckBox whose toggle moves from indeterminate (null) to checked, from checked to unchecked,
 * and from unchecked back to indeterminate, whatever IsThreeState is set to.
 */
using System.Windows.Controls;
namespace CalteNix.Addax.PlantsManagement.Controls
{
    public class ThreeStateCheckBox:CheckBox
    {
        protected override void OnToggle()
        {
            if (this.IsChecked == null)
            {
                this.IsChecked = true;
                return;
            }
            if (this.IsChecked == true)
            {
                this.IsChecked = false;
            }
            else
            {
                this.IsChecked = null;
            }
            return;
        } 

    }
}
