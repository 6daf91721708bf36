/*
 * Edits sheet layouts: page size, margins, label rows and columns, orientation and page kind,
 * stored as named page projects. The entity being edited lives in the base class's CurrentEntity
 * and is replaced when a project is loaded by name. Saving and previewing both run
 * VerifyInsertedData first; it rejects counts and margins that cannot fit on one page and sets the
 * preview size as a side effect. Refresh draws one placeholder image per label on a 300-unit-wide
 * canvas scaled to the page proportions and exports it as a bitmap for display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalteNix.Addax.Controls;
using CalteNix.Addax.InterfaceTools;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.Users;
using System.Windows.Controls;
using Image = System.Windows.Controls.Image;

namespace CalteNix.Addax.PlantsManagement.Printing.Views.ViewModels
{
	public class PageDesignViewModel : EntityViewModel<PageProject>
	{
		public const string PageProjectNamesProperty = "PageProjectNames";
		public const string PreviewHeightProperty = "PreviewHeight";
		public const string PreviewSourceProperty = "PreviewSource";
		public const string PreviewWidthProperty = "PreviewWidth";
		public const string SelectedProjectNameProperty = "SelectedProjectName";
		IList<string> pageProjectNames;
		IPageProjectService pageProjectService;
		double previewHeight;
		BitmapSource previewSource;
		double previewWidth;
		string selectedProjectName;


		public PageDesignViewModel(IPageProjectService pageProjectService)
		{
			this.pageProjectService = pageProjectService;
			
			// Starts with an empty entity so the bound fields and the checks have something to
			// read before any project is loaded.
			CurrentEntity = new PageProject();

			PageProjectNames = pageProjectService.GetListOfNames();
		}

		public ICommand DeleteProject
		{
			get { return new ActionCommand(DeleteProjectAction); }
		}

		public ICommand LoadProjectCommand
		{
			get { return new ActionCommand(LoadProjectCommandAction); }
		}

		public virtual IList<string> PageProjectNames
		{
			get { return pageProjectNames; }
			set
			{
				if(Equals(value, pageProjectNames)) return;
				pageProjectNames = value;
				RaisePropertyChanged(PageProjectNamesProperty);
			}
		}

		public virtual double PreviewHeight
		{
			get { return previewHeight; }
			set
			{
				if(value.Equals(previewHeight)) return;
				previewHeight = value;
				RaisePropertyChanged(PreviewHeightProperty);
			}
		}

		public virtual BitmapSource PreviewSource
		{
			get { return previewSource; }
			set
			{
				if(Equals(value, previewSource)) return;
				previewSource = value;
				RaisePropertyChanged(PreviewSourceProperty);
			}
		}

		public virtual double PreviewWidth
		{
			get { return previewWidth; }
			set
			{
				if(value.Equals(previewWidth)) return;
				previewWidth = value;
				RaisePropertyChanged(PreviewWidthProperty);
			}
		}

		public ICommand RefreshCommand
		{
			get { return new ActionCommand(RefreshCommandAction); }
		}

		public virtual string SelectedProjectName
		{
			get { return selectedProjectName; }
			set
			{
				if(value == selectedProjectName) return;
				selectedProjectName = value;
				RaisePropertyChanged(SelectedProjectNameProperty);
			}
		}
        

        /// <summary>
        /// Tells the view whether to offer the contractor-page option, which depends only on the
        /// Plus module being loaded.
        /// </summary>
        public bool IsContractorPageVisible
        {
            get { return ApplicationContext.PlusModuleLoaded; }
        }

		/// <summary>
		/// Deletes by the name typed into the entity, not by the selected list entry, and asks for
		/// confirmation first.
		/// </summary>
		public void DeleteProjectAction()
		{
			if(String.IsNullOrWhiteSpace(CurrentEntity.Name))
			{
				InteractionHelper.ShowWarningMessage("Należy wprowadzić nazwę projektu który należy usunąć w polu \"Nazwa projektu\"");
			}
			else if(CurrentEntity != null)
				if(
					InteractionHelper.ShowConfirmationQuestion(
						"Czy na pewno chcesz usunąć projekt '" +
						CurrentEntity.Name + "'? Wszystkie projekty etykiet dla tego arkusza będą niedostępne.",
						InteractionHelper.ConfirmationType.YesNo))
				{
					pageProjectService.DeletePageProject(CurrentEntity.Name);
					PageProjectNames = pageProjectService.GetListOfNames();
					InteractionHelper.ShowStatusWindow(DisplayingWindow, InteractionHelper.ConfirmationType.Yes, null);
					// After a deletion the names list is re-read and the name field is cleared,
					// but the other field values remain.
					CurrentEntity.Name = "";
				}
		}

		/// <summary>
		/// An empty selection leaves the current entity unchanged; otherwise the entity is replaced
		/// with the stored project.
		/// </summary>
		public void LoadProjectCommandAction()
		{
			if(String.IsNullOrEmpty(SelectedProjectName))
				return;
			CurrentEntity = pageProjectService.GetPageProject(SelectedProjectName);
		}

        /// <summary>
        /// Returns false whenever the user cancels or the checks fail. A taken name needs explicit
        /// consent and overwrites that record. A free name on an entity with an Id asks whether to
        /// overwrite the loaded record under the new name.
        /// </summary>
        public override bool SaveCommandAction()
        {
			bool overwrite_warning = false;
			if(String.IsNullOrEmpty(CurrentEntity.Name)) {
				InteractionHelper.ShowInformationMessage("Należy wprowadzić nazwę projektu przed zapisaniem.");
				return false;
			}
			if(pageProjectService.ExistProjectName(CurrentEntity.Name)) {
				if (!InteractionHelper.ShowConfirmationQuestion("Projekt strony o takiej nazwie już istnieje czy chcesz go zastąpić?",InteractionHelper.ConfirmationType.YesNo))
					return false;
				overwrite_warning = true;
			}
			else {
				// Cancel aborts, Yes overwrites the stored record, and any other answer saves the
				// entity as a new project.
				if (CurrentEntity.Id != null) {
					var res = InteractionHelper.ShowConfirmationDialog(LabelsStrings.OverwritePageProjectQuestion, InteractionHelper.ConfirmationType.YesNo);
					if (res == System.Windows.MessageBoxResult.Cancel)
						return false;
					if (res == System.Windows.MessageBoxResult.Yes)
						overwrite_warning = true;
				}
			}
			
			// Confirmations come before validation, so the user can be asked about overwriting and
			// still have the save refused.
			if (!VerifyInsertedData())
				return false;
			
			// The entity's values go through PageProjectVisual, and only its XML description is
			// stored, together with the name.
			var page_visual = new PageProjectVisual(CurrentEntity.Name, CurrentEntity.TopMargin, CurrentEntity.BottomMargin,
													CurrentEntity.LeftMargin, CurrentEntity.RightMargin,
													CurrentEntity.HorizontalMargin, CurrentEntity.VerticalMargin,
													CurrentEntity.PageHeight, CurrentEntity.PageWidth, CurrentEntity.Rows,
													CurrentEntity.Columns, CurrentEntity.HorizontalOrientation,
													CurrentEntity.ContractorsPage,
													CurrentEntity.ThermalTransferPage);
			
			var doc = page_visual.CreateXmlDescription();
			if (overwrite_warning)
			{
				// Overwriting looks up the record by name when the name is taken, otherwise by Id.
				// If no record has that Id any more, a new one is stored.
				var page = pageProjectService.ExistProjectName(CurrentEntity.Name)
					? pageProjectService.GetPageProject(CurrentEntity.Name)
					: pageProjectService.GetPageProject(CurrentEntity.Id ?? 0) ?? new PageProject();
				page.Xml = doc.OuterXml;
				page.Name = CurrentEntity.Name;
				pageProjectService.SavePageProject(page);
			}
			else
				pageProjectService.SavePageProject(new PageProject{ Name = CurrentEntity.Name, Xml = doc.OuterXml });

			// Re-reads the names so a newly created project appears in the selection list.
			PageProjectNames = pageProjectService.GetListOfNames();
			return true;
		}
		
		/// <summary>
		/// Preview math: with a 200 by 400 page the scale is 2, so the preview is 300 by 600.
		/// Margins map to preview units by their share of the page dimension.
		/// </summary>
		void RefreshCommandAction()
		{
			if (!VerifyInsertedData()) return;

			
			double scale = CurrentEntity.PageHeight / CurrentEntity.PageWidth;
			PreviewWidth = 300;
			PreviewHeight = PreviewWidth * scale;

			double top = (CurrentEntity.TopMargin / CurrentEntity.PageHeight) * PreviewHeight;
			double vertical = (CurrentEntity.VerticalMargin / CurrentEntity.PageHeight) * PreviewHeight;
			double bottom = (CurrentEntity.BottomMargin / CurrentEntity.PageHeight) * PreviewHeight;
			double left = (CurrentEntity.LeftMargin / CurrentEntity.PageWidth) * PreviewWidth;
			double right = (CurrentEntity.RightMargin / CurrentEntity.PageWidth) * PreviewWidth;
			double horizontal = (CurrentEntity.HorizontalMargin / CurrentEntity.PageWidth) * PreviewWidth;

			// Cell height is what remains after outer margins and the gaps between rows, split
			// evenly; e.g. PreviewHeight 600, top and bottom 30, vertical gap 15, 3 rows: (600 -
			// 30 - 30 - 2*15) / 3 = 170.
			double height = (PreviewHeight - bottom - top - (CurrentEntity.Rows - 1) * vertical) / CurrentEntity.Rows;
			double width = (PreviewWidth - left - right - (CurrentEntity.Columns - 1) * horizontal) / CurrentEntity.Columns;
			
			var canvas = new Canvas();
			canvas.Width = PreviewWidth;
			canvas.Height = PreviewHeight;

			for (int i = 0; i < CurrentEntity.Rows; i++)
				for (int j = 0; j < CurrentEntity.Columns; j++)
				{
					var image = new Image();
					image.Stretch = Stretch.Fill;
					image.Source = new BitmapImage(new Uri("pack://application:,,,/CalteNix.Addax;component/Images/plantBlank.png"));
					// For horizontal orientation the image is sized with width and height swapped
					// and then rotated 270 degrees; the layout rotation turns its footprint back
					// into a width by height cell.
					if (CurrentEntity.HorizontalOrientation)
					{
						image.Width = height;
						image.Height = width;
						// Because the sizes are swapped, image.Width holds the cell height here,
						// so row steps still advance by cell height and column steps by cell
						// width.
						Canvas.SetTop(image, top + i * vertical + i * image.Width);
						Canvas.SetLeft(image, left + j * horizontal + j * image.Height);
						image.LayoutTransform = new RotateTransform(270);
					}
					else
					{
						image.Width = width;
						image.Height = height;
						Canvas.SetTop(image, top + i * vertical + i * image.Height);
						Canvas.SetLeft(image, left + j * horizontal + j * image.Width);		
					}
					canvas.Children.Add(image);
				}

			// The finished canvas is exported as a bitmap, and the view shows that bitmap rather
			// than the live canvas.
			PreviewSource = AdditionalTools.ExportToPng(canvas);
		}

		/// <summary>
		/// Returns false after warning on the first failed check; a FormatException thrown while
		/// the values are read is reported as a warning instead of escaping.
		/// </summary>
		bool VerifyInsertedData()
		{
			try {
				if (CurrentEntity.Rows < 1) {
					InteractionHelper.ShowWarningMessage("Ilość wierszy nie może być mniejsza od 1.");
					return false;
				}

				if (CurrentEntity.Columns < 1) {
					InteractionHelper.ShowWarningMessage("Ilość kolumn nie może być mniejsza od 1.");
					return false;
				}

				// Margins may be zero, but the page size must be positive, which also keeps the
				// divisions below away from zero.
				if((CurrentEntity.TopMargin < 0)
					|| (CurrentEntity.BottomMargin < 0)
					|| (CurrentEntity.LeftMargin < 0)
					|| (CurrentEntity.RightMargin < 0)
					|| (CurrentEntity.HorizontalMargin < 0)
					|| (CurrentEntity.VerticalMargin < 0)
					|| (CurrentEntity.PageHeight <= 0)
					|| (CurrentEntity.PageWidth <= 0)
					|| (CurrentEntity.Columns <= 0)
					|| (CurrentEntity.Rows <= 0)) {
					InteractionHelper.ShowWarningMessage("Wprowadzone wartości nie mogą być mniejsze od zera.");
					return false;
				}

				//Wyliczenia sprawdzające czy dane oznaczają poprawnie wyświetalną, jedną rzeczywistą stronę do wydrukowania
				var scale = CurrentEntity.PageHeight / CurrentEntity.PageWidth;
				// This sets the public preview size too, so a failed save can still change the
				// preview size shown by the view.
				PreviewWidth = 300;
				PreviewHeight = PreviewWidth * scale;

				double top = (CurrentEntity.TopMargin / CurrentEntity.PageHeight) * PreviewHeight;
				double vertical = (CurrentEntity.VerticalMargin / CurrentEntity.PageHeight) * PreviewHeight;
				double bottom = (CurrentEntity.BottomMargin / CurrentEntity.PageHeight) * PreviewHeight;
				double left = (CurrentEntity.LeftMargin / CurrentEntity.PageWidth) * PreviewWidth;
				double right = (CurrentEntity.RightMargin / CurrentEntity.PageWidth) * PreviewWidth;
				double horizontal = (CurrentEntity.HorizontalMargin / CurrentEntity.PageWidth) * PreviewWidth;

				var height = (PreviewHeight - bottom - top - (CurrentEntity.Rows - 1) * vertical) / CurrentEntity.Rows;
				var width = (PreviewWidth - left - right - (CurrentEntity.Columns - 1) * horizontal) / CurrentEntity.Columns;
				// Only negative cells are rejected; margins that fill the page exactly give
				// zero-size cells and pass, e.g. top 300 and bottom 300 with PreviewHeight 600 and
				// one row.
				if (height < 0 || width < 0) {
					InteractionHelper.ShowWarningMessage("Należy poprawnie wprowadzić marginesy. Nie mogą być większe niż powierzchnia strony.");
					return false;
				}
			}
			catch(FormatException) {
				InteractionHelper.ShowWarningMessage("Należy poprawnie wprowadzić wszystkie wartości liczbowe w wymaganych polach.");
				return false;
			}
			return true;
		}
	}
}
