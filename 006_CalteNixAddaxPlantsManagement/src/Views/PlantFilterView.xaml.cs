namespace CalteNix.Addax.PlantsManagement.Views
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Controls;
    using Autofac;
    using CalteNix.Addax.Additional;
    using CalteNix.Addax.Controls;
    using CalteNix.Addax.Library;
    using CalteNix.Addax.PlantsManagement.Controllers;
    using CalteNix.Addax.PlantsManagement.Data;
    using CalteNix.Addax.PlantsManagement.Library;
    using CalteNix.Addax.PlantsManagement.Repositories.Contract.Exceptions;

    #endregion

    /// <summary>
    /// Interaction logic for PlantFilterView.xaml
    /// </summary>
    public partial class PlantFilterView : AdvancedWindow
    {
        public PlantFilterView()
        {
            // Loads the XAML and assigns the named fields such as LatinNameBox and flowerTime1;
            // they stay null until this call returns.
            this.InitializeComponent();
        }
    }
}
