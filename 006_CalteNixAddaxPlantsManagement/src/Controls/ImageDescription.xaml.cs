/*
 * Builds the control from its XAML, then gives a new ImageDescriptionViewModel the control's
 * twenty named image elements, a Size of 16 and a Distance of 0, and makes that view model the
 * DataContext.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CalteNix.Addax.PlantsManagement.Controls.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Controls
{
    /// <summary>
    /// Interaction logic for ImageDescription.xaml
    /// </summary>
    public partial class ImageDescription 
    {
        public ImageDescription()
        {
            // Must run first: the named element fields below stay null until the XAML has been
            // loaded.
            InitializeComponent();
            var vm = new ImageDescriptionViewModel();
            // The view model gets these elements in exactly this order, so adding or moving an
            // element in the XAML needs a matching change here.
            vm.ImagesList = new List<FrameworkElement>
                                {
                                    this.Size10YImage,
                                    this.SizeTillImage,
                                    this.LeafColor,
                                    this.FlowerImage,
                                    this.FruitImage,
                                    this.DistanceImage,
                                    this.EverGreenImage,
                                    this.SoilTolerImage,
                                    this.SoilSourImage,
                                    this.SoilSemiSourImage,
                                    this.SoilMildImage,
                                    this.SoilRuleImage,
                                    this.SoilWetImage,
                                    this.SoilVeryWetImage,
                                    this.SoilDryImage,
                                    this.SoilFloodedImage,
                                    this.PositionSunImage,
                                    this.PositionHalfSunImage,
                                    this.PositionNoSunImage,
                                    this.PlantShape
                                };
            vm.Size = 16;
            vm.Distance = 0;
            // The XAML bindings read from this view model once it is assigned here.
            this.DataContext = vm;
        }
    }
}
