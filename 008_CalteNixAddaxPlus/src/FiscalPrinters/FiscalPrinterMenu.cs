using System;
using System.Windows;
using System.Windows.Controls;

using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Plus.FiscalPrinters.Views;
using CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Plus.FiscalPrinters
{
	/// <summary>
	/// The fiscal printer top menu.
	/// </summary>
	class FiscalPrinterMenu : TopMenuItem
	{
		#region "Constructor"

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="createFiscalPrinterView">A function that creates a FiscalPrinterView object.</param>
		public FiscalPrinterMenu(Func<FiscalPrinterView> createFiscalPrinterView)
		{
			// The factory is called on every click, so each click builds a new view and view
			// model.
			this.createFiscalPrinterView = createFiscalPrinterView;
		}

		#endregion "Constructor"

		#region "Overrides TopMenuItem"

		/// <summary>
		/// Gets the group to which the menu belongs.
		/// </summary>
		public override TopMenuGroups MenuGroup { get { return TopMenuGroups.Plugins; } }

		/// <summary>
		/// Gets menu order number.
		/// </summary>
		public override int MenuOrder { get { return 20; } }

		/// <summary>
		/// Gets menu's header.
		/// </summary>
		public override MenuItem Content
		{
			get
			{
				// Content builds a new MenuItem with its own Click handler on each read. The
				// header uses ApplicationContext.CurrentCulture rather than
				// FiscalPrinterStrings.Culture, and the literal key must stay equal to
				// ResourceNames.FiscalPrinterHandle.
				MenuItem toReturn =  new MenuItem() { Header = FiscalPrinterStrings.ResourceManager.GetString("FiscalPrinterHandle", ApplicationContext.CurrentCulture) };
				// A view model with a null CurrentEntity is taken as a cancel, and the window is
				// then not shown at all.
				toReturn.Click += (object sender, RoutedEventArgs args) =>
				{
					// Create FiscalPrinterView.
					FiscalPrinterView view = createFiscalPrinterView();

					// Did the user cancel?
					if (((FiscalPrinterViewModel)view.DataContext).CurrentEntity == null)
						return;

					// Show FiscalPrinterView.
					view.ShowDialog();
				};
				return toReturn;
			}
		}

		/// <summary>
		/// Gets access right for showing menu.
		/// </summary>
		public override AccessRight RequiredAccessRight { get { return null; } }

		#endregion "Overrides TopMenuItem"

		private Func<FiscalPrinterView> createFiscalPrinterView = null;
	}
}
