/*
 * Window for picking a label project. The constructor hands itself to the view model and registers
 * the label chooser panel. It adds a continue button tied to the label print access right and
 * makes the view model its data context. SetSelectedPositions later passes document positions to
 * that same view model.
 */
using System.Windows;
using System.Windows.Controls;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels;
using CalteNix.Addax.AccessRights.AccesRightsObjects;

namespace CalteNix.Addax.PlantsManagement.Printing
{
    /// <summary>
    /// Interaction logic for LabelProjectChooser.xaml
    /// </summary>
    public partial class LabelProjectChooser : AdvancedWindow, ILabelProjectChooser
    {
        public LabelProjectChooser(LabelProjectChooserViewModel viewModel)
        {
            InitializeComponent();

            viewModel.DisplayingWindow = this;

            // The key matches the region name that RegisterButtonInRegion receives below, so the
            // panel must be registered before the button.
            registeredStackPanels.Add("LabelChooserPanel", LabelChooserPanel);

            var basicButtonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

            registeredStackPanels.Add("PaymentPanel", LabelChooserPanel);
            RegisterButtonInRegion("LabelChooserPanel", "ContinueCommand", SharedStrings.Continue, basicButtonStyle, new[] { LabelsAccessRights.GetLabelPrintAccessRight() });

            DataContext = viewModel;
        }

        /// <summary>
        /// The cast relies on DataContext still holding the view model set in the constructor.
        /// </summary>
        public void SetSelectedPositions(System.Collections.Generic.List<DocumentPosition> list)
        {
            ((LabelProjectChooserViewModel)DataContext).SelectedPositions = list;
        }
    }
}
