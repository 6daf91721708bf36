/*
 * Edits an ordered list of product categories, or of one category's subcategories, held in memory
 * until saved. The constructor loads the top-level category dictionary into a collection view
 * sorted by OrderId. SetCategoryConstraint swaps in the subcategory dictionary for a named
 * category and hides the add-subcategory option, so a subcategory window cannot open a deeper
 * level. The add, delete and move commands change the in-memory list and its OrderId values and
 * then refresh the view. Nothing reaches the dictionary service until SaveCommandAction, which
 * picks the save call by whether a constraint is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Products.Views.ViewModels
{
    public class CategoryEditViewModel : EntityViewModel<DictionaryField>
    {
        public const string WindowTitleProperty = "WindowTitle";
        public const string SelectedCategoryProperty = "SelectedCategory";

        private DictionaryField selectedCategory;
        private string categoryConstraintName;
        private IList<DictionaryField> categories;

        private string windowTitle;
        private readonly IDictionaryService dictionaryService;
        private readonly Func<CategoryEditView> createCategoryEditView;

        public CategoryEditViewModel(IDictionaryService dictionaryService, Func<CategoryEditView> createCategoryEditView)
        {
            this.dictionaryService = dictionaryService;
            this.createCategoryEditView = createCategoryEditView;

            // A null constraint name marks top-level mode; every save, add and delete branch tests
            // it.
            categoryConstraintName = null;
            categories = this.dictionaryService.GetDictionary("ProductCategory");
            CategoriesList = new CollectionViewSource();
            CategoriesList.Source = categories;
            // Sorting by OrderId makes the move commands' number swaps show up as reordering after
            // each refresh.
            CategoriesList.SortDescriptions.Add(new SortDescription("OrderId", ListSortDirection.Ascending));

            AddSubcategoriesVisible = Visibility.Visible;
            WindowTitle = "Dostępne kategorie produktów:";
            InCreateMode = false;
            CurrentEntity = new DictionaryField();
        }

        public virtual string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                if (value == windowTitle) return;
                windowTitle = value;
                RaisePropertyChanged(WindowTitleProperty);
            }
        }

        /// <summary>
        /// Each command property builds a new ActionCommand on every read, bound to the matching
        /// private action.
        /// </summary>
        public ActionCommand MoveUpCommand
        {
            get { return new ActionCommand(MoveUpAction); }
        }

        public ActionCommand AddCategoryCommand
        {
            get { return new ActionCommand(AddCategoryAction); }
        }

        public ActionCommand AddSubCategoryCommand
        {
            get { return new ActionCommand(AddSubCategoryAction); }
        }

        public ActionCommand DeleteCategoryCommand
        {
            get { return new ActionCommand(DeleteCategoryAction); }
        }

        public ActionCommand MoveDownCommand
        {
            get { return new ActionCommand(MoveDownAction); }
        }

        public void SetCategoryConstraint(string categoryName)
        {
            AddSubcategoriesVisible = Visibility.Collapsed;
            WindowTitle = "Dostępne podkategorie dla kategorii '" + categoryName + "'.";
            categoryConstraintName = categoryName;
            // The dictionary name is the prefix plus the category name, the same name used later
            // when saving and when adding entries.
            categories = dictionaryService.GetDictionary("SubCategoriesOf_" + categoryName);
            CategoriesList = new CollectionViewSource();
            CategoriesList.Source = categories;
            CategoriesList.SortDescriptions.Add(new SortDescription("OrderId", ListSortDirection.Ascending));
            // The window is already bound to the categories list when it is switched here.
            RaisePropertyChanged("CategoriesList");
            // Both properties are plain auto-properties, so their change has to be announced by
            // hand here.
            RaisePropertyChanged("AddSubcategoriesVisible");
        }

        public virtual DictionaryField SelectedCategory
        {
            get { return selectedCategory; }
            set
            {
                // This is a reference comparison, so a different object with equal contents still
                // counts as a new selection.
                if (ReferenceEquals(value, selectedCategory)) return;
                selectedCategory = value;
                RaisePropertyChanged(SelectedCategoryProperty);
            }
        }

        public override bool SaveCommandAction()
        {
            var messageBoxResult = InteractionHelper.ShowConfirmationDialog(ProductStrings.ResourceManager.GetString("CategoriesSaveConfirmation", ApplicationContext.CurrentCulture), InteractionHelper.ConfirmationType.Custom);
                // Yes saves and returns true, No returns true without saving, and any other answer
                // returns false.
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    // Subcategories go through SaveDictionary under the prefixed name; top-level
                    // categories go through SaveCategories.
                    if (categoryConstraintName != null) dictionaryService.SaveDictionary(categories, "SubCategoriesOf_" + categoryConstraintName);
                    else dictionaryService.SaveCategories(categories, "ProductCategory");

                    return true;
                }
                else if (messageBoxResult == MessageBoxResult.No)
                    return true;
                else
                    return false;
        }

        public CollectionViewSource CategoriesList { get; set; }

        public Visibility AddSubcategoriesVisible { get; set; }

        private void MoveDownAction()
        {
            if (SelectedCategory == null) return;
            if (SelectedCategory.OrderId >= categories.Max(fi => fi.OrderId)) return;

            // Moving swaps OrderId with the entry exactly one higher. With 1, 2, 3 and 2 selected,
            // the selected entry becomes 3 and the old 3 becomes 2. If no entry holds that value,
            // the selected one just increments; if two do, SingleOrDefault throws.
            var followingCategory = categories.SingleOrDefault(fi => fi.OrderId == SelectedCategory.OrderId + 1);

            SelectedCategory.OrderId += 1;
            if (followingCategory != null) followingCategory.OrderId -= 1;

            CategoriesList.View.SafeRefresh();
        }

        private void DeleteCategoryAction()
        {
            // Only top-level deletion asks for confirmation, and it asks before checking that
            // anything is selected.
            if (categoryConstraintName == null && !InteractionHelper.ShowConfirmationQuestion("Usunięcie kategorii usunie także wszystkie jej podkategorie. Czy kontynuować?", InteractionHelper.ConfirmationType.Custom)) return;
            if (SelectedCategory == null) return;
            // The entry is removed from the in-memory list only. The remaining OrderId values are
            // not renumbered, so a gap can remain.
            categories.Remove(SelectedCategory);
            CategoriesList.View.SafeRefresh();
        }

        private void AddSubCategoryAction()
        {
            if (SelectedCategory == null) return;
            // A new window from the factory is constrained to the selected category's ValueField
            // and shown modally, so its own save handles that category's subcategories.
            var view = createCategoryEditView();
            view.SetCategoryConstraint(SelectedCategory.ValueField);
            view.ShowDialog();
        }

        private void AddCategoryAction()
        {
            string nameFromUser;
            var dictionaryName = "ProductCategory";
            if (categoryConstraintName != null)
            {
                nameFromUser = InteractionHelper.GetTextFromUser("Nazwa nowej podkategorii:", 100);
                dictionaryName = "SubCategoriesOf_" + categoryConstraintName;
            }
            else
                nameFromUser = InteractionHelper.GetTextFromUser("Nazwa nowej kategorii:", 100);

            // A null answer means the user cancelled, so nothing is added.
            if (nameFromUser == null) return;
            int nextId = 1;
            // The new entry goes after the current highest OrderId: with 1, 2 and 5 present it
            // gets 6, and an empty list starts at 1.
            if (categories.Count > 0)
                nextId = categories.Max(fi => fi.OrderId) + 1;

            categories.Add(
                new DictionaryField
                {
                    NameDict = dictionaryName,
                    OrderId = nextId,
                    ValueField = nameFromUser
                });

            CategoriesList.View.SafeRefresh();
        }

        private void MoveUpAction()
        {
            if (SelectedCategory == null) return;
            // This mirrors MoveDownAction: the entry with the lowest OrderId cannot move up, and
            // any other entry swaps with the entry exactly one lower.
            if (SelectedCategory.OrderId <= categories.Min(fi => fi.OrderId)) return;

            var previousCategory = categories.SingleOrDefault(fi => fi.OrderId == SelectedCategory.OrderId - 1);

            SelectedCategory.OrderId -= 1;
            if (previousCategory != null) previousCategory.OrderId += 1;
            CategoriesList.View.SafeRefresh();
        }
    }
}
