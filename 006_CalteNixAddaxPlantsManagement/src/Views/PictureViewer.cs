/*
 * Window whose data context is a new PictureViewerViewModel created in its constructor; CloseClick
 * accepts any event's sender and arguments and just closes the window.
 */
using System;
using System.Windows;
using CalteNix.Addax.Controls;
using CalteNix.Addax.PlantsManagement.Views.ViewModels;

namespace CalteNix.Addax.PlantsManagement.Views
{
    public partial class PictureViewer : AdvancedWindow
    {
        public PictureViewer()
        {
            InitializeComponent();
            DataContext = new PictureViewerViewModel();
        }
        public void CloseClick(object sender, EventArgs args)
        {
            Close();
        }

    }
}
