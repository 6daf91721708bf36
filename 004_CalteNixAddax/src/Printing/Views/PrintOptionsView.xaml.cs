/*
 * Print options window. It registers Print, Print preview and Save as PDF buttons in the
 * PrintPanel region, binding each one by its command name, and takes a PrintOptionsViewModel as
 * its DataContext. The public methods put the window in single-print, duplicate-print or
 * multi-document mode by setting properties on that view model.
 */
using System.Collections.Generic;
using System.Windows;
using CalteNix.Addax.Printing.Views.ViewModels;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Service;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using System.Windows.Controls;

namespace CalteNix.Addax.Printing.Views
{
    /// <summary>
    /// Interaction logic for PrintOptionsView.xaml
    /// </summary>
	public partial class PrintOptionsView : AdvancedWindow
	{
		public PrintOptionsView(PrintOptionsViewModel viewModel)
		{
			InitializeComponent();

			var buttonStyle = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/BasicButtonStyle.xaml");

			//rejestracja w regionie button'a akceptacji
			registeredStackPanels.Add("PrintPanel", PrintPanel);
			// The panel must already be registered under "PrintPanel" for these calls to find
			// their region.
			RegisterButtonInRegion("PrintPanel", "PrintCommand", SharedStrings.Print, buttonStyle);
			RegisterButtonInRegion("PrintPanel", "PrintPreviewCommand", SharedStrings.PrintPreview, buttonStyle);
			RegisterButtonInRegion("PrintPanel", "SaveAsPdfCommand", SharedStrings.SaveAsPdf, buttonStyle);

			DataContext = viewModel;

		}

		public void PrintDuplicate(Document printedDocument)
		{
			// The cast relies on DataContext still holding the view model set in the constructor.
			var viewModel = (PrintOptionsViewModel)DataContext;

			viewModel.CurrentEntity = printedDocument;
			viewModel.PrintDuplicate = true;
		}

		public void Print(Document printedDocument)
		{			
			var viewModel = (PrintOptionsViewModel)DataContext;

			// PrintDuplicate is not reset here, so a value set earlier stays in place.
			viewModel.CurrentEntity = printedDocument;
		}



		public void PrintMany(IList<Document> selectedDocuments)
		{
			var viewModel = (PrintOptionsViewModel)DataContext;

			// The single entity is cleared so that only the list is left to print.
			viewModel.CurrentEntity = null;
			viewModel.DocumentsToPrint = selectedDocuments;
		}
	}
}
