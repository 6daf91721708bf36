/*
 * Window code-behind whose only logic is building its markup-defined layout in the constructor.
 */
namespace CalteNix.Addax.PlantsManagement.Views
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Controls;
    using Autofac;
    using CalteNix.Addax.Additional;
    using CalteNix.Addax.Controls;

    #endregion

    /// <summary>
    /// Interaction logic for PlantFilterView.xaml
    /// </summary>
    public partial class PlantFilterView : AdvancedWindow
    {
        public PlantFilterView()
        {
            // Loads the compiled XAML; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
