using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using System.Windows.Data;

using CalteNix.Addax.Helpers;
using CalteNix.Addax.Service;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Printing;
using System.Linq;
using CalteNix.Addax.Entities;
using System.Collections.Generic;
using CalteNix.Addax.Views.ViewModels;
using CalteNix.Addax.Views;
using CalteNix.Addax.Exports.Helpers;

namespace CalteNix.Addax.Controls
{
    /// <summary>
    /// This class provides additional logic to the controls
    /// based on the user control. They allow filtration,
    /// enable to print the 'view' content etc.
    /// </summary>
    public abstract class AdvancedUserControlViewModel<T> : NotifyObjectBase
        where T : Entity
    {
        #region Poperty names

        public const string SearchTextProperty = "SearchText";
        public const string CurrentViewProperty = "CurrentView";
        public const string CurrentListProperty = "CurrentList";
        public const string SelectedEntityProperty = "SelectedEntity";
        public const string FilterFromDateProperty = "FilterFromDate";
        public const string FilterTillDateProperty = "FilterTillDate";

        #endregion

        #region Fields

        private string searchText;

        private CollectionViewSource currentView;
        private EntityList<T> currentList;
        private T selectedEntity;

        private DateTime? filterFromDate = null;
        private DateTime? filterTillDate = null;

        private ExportHelper exportHelper;

        #endregion

        public AdvancedUserControlViewModel(ExportHelper exportHelper)
        {
            this.exportHelper = exportHelper;
        }

        /// <summary>
        /// Gets the control's name - for designation of the control in the common
        /// context - for example to assign proper S2 strategy to create the 
        /// new documents from the other ones.
        /// </summary>
        public abstract string ControlName { get; }

        /// <summary>
        /// Gets or sets the text to search.
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (value == searchText) return;
                searchText = value;
                RaisePropertyChanged(SearchTextProperty);
            }
        }

        /// <summary>
        /// Gets the search command.
        /// </summary>
        public ICommand SearchCommand
        {
            // Re-running the filter picks up the current SearchText. Typing alone does not refresh
            // the view.
            get { return new ActionCommand(RefreshCurrentView); }
        }
        
        /// <summary>
        /// Gets the print browser content command.
        /// </summary>
        public ICommand ExportToExcelCommand
        {
            get { return new ActionCommand(() => ExportToExcelContent()); }
        }

        /// <summary>
        /// Gets the print document command, which prints the content of the selected document.
        /// </summary>
        public ICommand ExportDocumentToExcelCommand
        {
            get { return new ActionCommand(() => ExportDocument()); }
        }

        /// <summary>
        /// Gets the print duplicate command.
        /// </summary>
        public ICommand PrintDuplicateCommand
        {
            get { return new ActionCommand(() => PrintDuplicateAction()); }
        }

        private void ExportToExcelContent()
        {
            exportHelper.ExportContentToExcel(this);
        }

        private void PrintContent()
        {
            exportHelper.PrintBrowserContent(this);
        }

        public void ExportDocument()
        {
            // Only Document entities can be exported. Any other selected entity is ignored.
            if (SelectedEntity != null && SelectedEntity is Document)
                exportHelper.ExportDocumentToExcel(SelectedEntity as Document, false);  
        }

        /// <summary>
        /// Gets or sets the current view.
        /// </summary>
        public CollectionViewSource CurrentView
        {
            get { return currentView; }
            set
            {
                currentView = value;
                // Every new CollectionViewSource gets exactly one handler. A null value throws
                // here.
                currentView.Filter += this.ViewFilter;
                RaisePropertyChanged(CurrentViewProperty);
            }
        }

        /// <summary>
        /// Refreshes the current view.
        /// </summary>
        public void RefreshCurrentView()
        {
            // Before a list is assigned, or before the source has produced a view, there is
            // nothing to refresh.
            if(CurrentView != null && CurrentView.View != null)
                CurrentView.View.SafeRefresh();
        }

        /// <summary>
        /// Gets or sets the selected entity for further editing or pritning etc.
        /// </summary>
        public T SelectedEntity
        {
            get { return selectedEntity; }
            set
            {
                selectedEntity = value;
                RaisePropertyChanged(SelectedEntityProperty);
            }
        }

        /// <summary>
        /// Gets or sets the current list.
        /// </summary>
        public EntityList<T> CurrentList
        {
            get { return currentList; }
            set
            {
                currentList = value;

                // A new list gets a new view source, so filtering applies to it through the
                // CurrentView setter. The value must not be null because Items is read here.
                CurrentView = new CollectionViewSource()
                {
                    Source = currentList.Items
                };

                RaisePropertyChanged(CurrentListProperty);
            }
        }

        /// <summary>
        /// Gets or sets the filter from date.
        /// </summary>
        /// <value>
        /// The filter from date.
        /// </value>
        public DateTime? FilterFromDate
        {
            get { return filterFromDate; }
            set { 
                filterFromDate = value;
                // The view is re-filtered right away with the new bound, before listeners are told
                // of the change.
                RefreshCurrentView();
                RaisePropertyChanged(FilterFromDateProperty); }
        }

        /// <summary>
        /// Gets or sets the filter till date.
        /// </summary>
        /// <value>
        /// The filter till date.
        /// </value>
        public DateTime? FilterTillDate
        {
            get { return filterTillDate; }
            set { 
                filterTillDate = value;
                RefreshCurrentView();
                RaisePropertyChanged(FilterTillDateProperty); }
        }

        #region Implements public controls logic---

        protected virtual void PrintDuplicateAction()
        {
        }

        /// <summary>
        /// Base filtration method. In simple tests this function can be overriden.
        /// Main seraching method. Advance search are implemented in overrided functions.         
        /// </summary>
        /// <param name="sender">Control requested filtration.</param>
        /// <param name="e">Event argument.</param>
        protected virtual void ViewFilter(object sender, FilterEventArgs e)
        {
            // FilterEventArgs.Accepted starts as true, so an item is shown unless a check sets it
            // to false.
            var objectToString = e.Item.ToString();
            if (!ContainsSearchTerm(e, objectToString))
                return;

            e.Accepted = true;
        }

        /// <summary>
        /// Determines whether the filtered object contains the given search term.
        /// </summary>
        /// <param name="e">Filtration parameter.</param>
        /// <param name="objectToString">Filtered object in string form.</param>
        /// <returns></returns>
        protected bool ContainsSearchTerm(FilterEventArgs e, string objectToString)
        {
            // Verify if the optional filter text was specified.
            if (String.IsNullOrEmpty(SearchText))
            {
                return true;
            }

            // Split the specified search text into individual words.
            var words = searchText.ToLower().Split(' ');
            var combineStr = objectToString.ToLower();
            if (words.Any((word) =>	!combineStr.Contains(word)))
            {
                e.Accepted = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verifies if the dates passed in parameters are withing the search range.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        protected bool DatesCorrect(FilterEventArgs e, DateTime? date)
        {
            // Both bounds are inclusive and include the time of day, so a till date at midnight
            // excludes items later that same day. A null date is never rejected, because lifted
            // comparisons with null are false.
            if (FilterFromDate != null && date < FilterFromDate)
            {
                e.Accepted = false;
                return false;
            }

            if (FilterTillDate != null && date > FilterTillDate)
            {
                e.Accepted = false;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates the new document from the document - for example from the invoice documents will be created the receipts.
        /// </summary>
        /// <param name="createChooserView">Closure to create the chooser view.</param>
        /// <param name="createDocumentTypeChooser">Closure to create the document type chooser.</param>
        /// <param name="documentEditorFactory">The document editor factory.</param>
        /// <param name="documentService">The document service.</param>
        protected void NewDocumentFromDocuments(Func<ChooserView> createChooserView, 
            Func<Documents.Views.DocumentTypeChooserView> createDocumentTypeChooser, 
            Documents.Entities.DocumentEditorFactory documentEditorFactory, 
            Service.IBaseDocumentService documentService)
        {
            // Only the items left after the current filter and sort are offered. Every item in the
            // view must be a Document, or the cast throws.
            List<Document> currentDocuments = this.CurrentView.View.Cast<Document>().ToList();

            var chooserView = createChooserView();
            chooserView.SetSelectionList(currentDocuments, true);
            chooserView.ShowDialog();

            // If the chooser is closed with nothing selected, nothing happens.
            if (((ChooserViewModel)chooserView.DataContext).SelectedDocuments.Count > 0)
            {
                // The demo limit counts the whole list, not the filtered view, and is checked only
                // once something has been selected.
                if (Users.ApplicationContext.IsDemoVersion && CurrentList.Items.Count > 50)
                {
                    InterfaceTools.InteractionHelper.ShowInformationMessage("Wersja demonstracyjna jest pod pewnymi względami ograniczona. Nie można dodać więcej jak 50 faktur.");
                    return;
                }

                var documentTypeChooser = createDocumentTypeChooser();
                documentTypeChooser.RemoveClientOrderMissings();
                documentTypeChooser.ShowDialog();

                // Closing the type chooser without a choice cancels creation.
                if (documentTypeChooser.SelectedDocumentType == null)
                    return;

                var selectedItems = new List<Document>();
                // Selected documents are reloaded by id, so each one must already have an Id.
                foreach (var document in ((ChooserViewModel)chooserView.DataContext).SelectedDocuments)
                    selectedItems.Add(documentService.GetById(document.Id.Value));

                var toSave = documentEditorFactory.GetViewForDocument(documentTypeChooser.SelectedDocumentType.Value);

                ((CalteNix.Addax.Documents.Views.ViewModels.DocumentEditorViewModel)toSave.DataContext).CreateDocumentFromDocuments(
                    selectedItems, false);

                toSave.Show();
            }
        }

        #endregion
    }
}
