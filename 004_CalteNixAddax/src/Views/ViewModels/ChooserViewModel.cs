/*
 * Backs a chooser list that can show contractors, documents, document positions, offer items,
 * stocks or products, all through one shared table. Each list setter sorts its input and clears
 * ObjectsTable. It then rebuilds VisibleObjects with one display string per entity, adding a "(n)"
 * suffix to repeated strings so ObjectsTable can map each string back to exactly one entity.
 * SearchCommand narrows VisibleObjects to the table keys that contain every typed word. Setting
 * SelectedObjects turns the chosen strings back into typed selection lists, one for every list
 * property that is non-null. Because objectsTable and visibleObjects are shared, only the list set
 * most recently fills them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Services;
using System.Linq;
using log4net;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.Views.ViewModels;
using Microsoft.Expression.Interactivity.Core;


namespace CalteNix.Addax.Views.ViewModels
{
    public class ChooserViewModel : EntityViewModel<Contractor>
    {
        /// <summary>
        /// Names passed to RaisePropertyChanged, so they must match the property names used in
        /// bindings.
        /// </summary>
        public const string ContractorListProperty = "ContractorList";
        public const string DocumentListProperty = "DocumentList";
        public const string MultipleSelectionProperty = "MultipleSelection";
        public const string ObjectsTableProperty = "ObjectsTable";
        public const string OffersListProperty = "OffersList";
        public const string ProductListProperty = "ProductList";
        public const string SearchTextProperty = "SearchText";
        public const string SelectedContractorsProperty = "SelectedContractors";
        public const string SelectedDocumentsProperty = "SelectedDocuments";
        public const string SelectedObjectsProperty = "SelectedObjects";
        public const string SelectedOfferItemsProperty = "SelectedOfferItems";
        public const string SelectedProductsProperty = "SelectedProducts";
        public const string VisibleObjectsProperty = "VisibleObjects";
        
        /// <summary>
        /// The list fields stay null until their setter runs, and SelectedObjects treats null as
        /// "this kind of list is not shown".
        /// </summary>
        private List<DocumentPosition> documentPostitionList;
        private IList<Contractor> contractorList;
        private IList<Document> documentList;
        private bool multipleSelection;
        /// <summary>
        /// Maps each unique display string to its entity. The keys are the same strings that appear
        /// in VisibleObjects and SelectedObjects.
        /// </summary>
        private Hashtable objectsTable;
        private IList<OfferItem> offersList;
        private IList<Product> productList;
        private string searchText;
        private IList<Contractor> selectedContractors;
        private IList<Document> selectedDocuments;
        private IList<string> selectedObjects;
        private IList<OfferItem> selectedOfferItems;
        private IList<Product> selectedProducts;
        private IList<string> visibleObjects;
        private IList<Stock> stockList;
        private IList<Stock> selectedStocks;
        private IList<DocumentPosition> selectedDocumentPositions;
        

        /// <summary>
        /// ObjectsTable is created here because every list setter calls objectsTable.Clear and
        /// AddUnderUniqueName without creating it.
        /// </summary>
        public ChooserViewModel()
        {
            //initialize lists
            ObjectsTable = new Hashtable();
            SelectedProducts = new List<Product>();
            SelectedOfferItems = new List<OfferItem>();
            SelectedStocks = new List<Stock>();
            SelectedDocuments = new List<Document>();
            SelectedContractors = new List<Contractor>();
            SelectedDocumentPositions = new List<DocumentPosition>();
            SelectedObjects = new List<string>();
            productList = null;
            offersList = null;
            contractorList = null;
            documentList = null;
            stockList = null;
            documentPostitionList = null;
            // SearchText starts as an empty string rather than null, because SearchCommandAction
            // calls ToLower on it.
            SearchText = "";

        }

        #region [ Constructed Properties ]

        /// <summary>
        /// Adds the entity under its display string, or under the first free "(i)" variant starting
        /// at 2. For example, if "Oak" is already a key, the next "Oak" becomes "Oak(2)" and the
        /// one after that "Oak(3)". The string is also appended to visibleObjects, which must
        /// already hold a list.
        /// </summary>
        private void AddUnderUniqueName(string displayString, object entity)
        {
            if (ObjectsTable.ContainsKey(displayString))
            {
                int i = 2;
                while (objectsTable.ContainsKey(displayString + "(" + i + ")")) i++;
                displayString = displayString + "(" + i + ")";
            }
            objectsTable.Add(displayString, entity);
            visibleObjects.Add(displayString);
        }

        /// <summary>
        /// Sorted by Name. The value must not be null, because OrderBy throws on a null source.
        /// </summary>
        public virtual IList<Contractor> ContractorList
        {
            get { return contractorList; }
            set
            {
                // ToList stores a sorted copy, so later changes to the caller's list are not
                // reflected here.
                contractorList = value.OrderBy(co => co.Name).ToList();
                // A new VisibleObjects list is assigned before filling, so AddUnderUniqueName
                // appends to an empty list; VisibleObjects is raised again after filling.
                VisibleObjects = new List<string>();
                objectsTable.Clear();
                foreach (var contractor in contractorList)
                {
                    // Concatenating with "" gives the entity's ToString text and also works if
                    // that text is null.
                    AddUnderUniqueName(contractor + "", contractor);
                }
                RaisePropertyChanged(ContractorListProperty);
                RaisePropertyChanged(VisibleObjectsProperty);
            }
        }

        public virtual IList<Document> DocumentList
        {
            get { return documentList; }
            set
            {
                // Newest documents come first; repeated display strings get the same numbered
                // suffix as contractors.
                documentList = value.OrderByDescending(doc => doc.CreationTime).ToList();
                VisibleObjects = new List<string>();
                objectsTable.Clear();
                foreach (var doc in documentList)
                {
                    AddUnderUniqueName(doc + "", doc);
                }
                RaisePropertyChanged(DocumentListProperty);
                RaisePropertyChanged(VisibleObjectsProperty);
            }
        }

        public virtual IList<DocumentPosition> DocumentPositionList
        {
            get { return documentPostitionList; }
            set
            {
                // Positions are ordered by PositionNumber and numbered like documents.
                documentPostitionList = value.OrderBy(doc => doc.PositionNumber).ToList();
                VisibleObjects = new List<string>();
                objectsTable.Clear();
                foreach (var doc in documentPostitionList)
                {
                    AddUnderUniqueName(doc + "", doc);
                }
                RaisePropertyChanged("DocumentPostitionList");
                RaisePropertyChanged(VisibleObjectsProperty);
            }
        }

        /// <summary>
        /// Assigning the current value returns early without raising a change.
        /// </summary>
        public virtual bool MultipleSelection
        {
            get { return multipleSelection; }
            set
            {
                if (value == multipleSelection) return;

                multipleSelection = value;
                RaisePropertyChanged(MultipleSelectionProperty);
            }
        }

        public virtual Hashtable ObjectsTable
        {
            get { return objectsTable; }
            set
            {
                if (value == objectsTable) return;

                objectsTable = value;
                RaisePropertyChanged(ObjectsTableProperty);
            }
        }

        public virtual IList<OfferItem> OffersList
        {
            get { return offersList; }
            set
            {
                // Sorted by ProductName, and each offer item becomes one display string.
                offersList = value.OrderBy(co => co.ProductName).ToList();
                VisibleObjects = new List<string>();
                objectsTable.Clear();
                foreach (var offerItem in offersList)
                {
                    string displayString;
                    // When Product.IsPlant is above zero, the product is cast to Plant and its
                    // PolishName is appended after a space, so two items with the same text can
                    // differ by that name.
                    if (offerItem.Product.IsPlant > 0)
                    {
                        displayString = offerItem + " " + ((PlantsManagement.Entities.Plant)offerItem.Product).PolishName;
                    }
                    else
                    {
                        displayString = offerItem + "";
                    }

                    AddUnderUniqueName(displayString, offerItem);
                }
                RaisePropertyChanged(OffersListProperty);
                RaisePropertyChanged(VisibleObjectsProperty);
            }
        }


        public virtual IList<Stock> StockList
        {
            get { return stockList; }
            set
            {
                // Sorted by the product name of each stock's offer item; display strings follow
                // the same plant rule as OffersList.
                stockList = value.OrderBy(co => co.OfferItem.ProductName).ToList();
                VisibleObjects = new List<string>();
                objectsTable.Clear();
                foreach (var stock in stockList)
                {
                    string displayString;
                    if (stock.OfferItem.Product.IsPlant > 0)
                    {
                        displayString = stock + " " + ((PlantsManagement.Entities.Plant)stock.OfferItem.Product).PolishName;
                    }
                    else
                    {
                        displayString = stock + "";
                    }

                    AddUnderUniqueName(displayString, stock);
                }
                RaisePropertyChanged(OffersListProperty);
                RaisePropertyChanged(VisibleObjectsProperty);
            }
        }

        public virtual IList<Product> ProductList
        {
            get { return productList; }
            set
            {
                // Products with the same display string get the same numbered suffix as
                // contractors.
                productList = value.OrderBy(pl => pl.ProductName).ToList();
                VisibleObjects = new List<string>();
                objectsTable.Clear();
                foreach (var product in productList)
                {
                    AddUnderUniqueName(product + "", product);
                }
                RaisePropertyChanged(ProductListProperty);
                RaisePropertyChanged(VisibleObjectsProperty);
            }
        }

        /// <summary>
        /// Only the search text is stored here. The list is filtered only when SearchCommand runs,
        /// not on each keystroke.
        /// </summary>
        public virtual string SearchText
        {
            get { return searchText; }
            set
            {
                if (value == searchText) return;

                searchText = value;
                RaisePropertyChanged(SearchTextProperty);
            }
        }

        public virtual IList<Contractor> SelectedContractors
        {
            get { return selectedContractors; }
            set
            {
                if (value == selectedContractors) return;

                selectedContractors = value;
                RaisePropertyChanged(SelectedContractorsProperty);
            }
        }

        /// <summary>
        /// Each read returns a new ActionCommand that wraps SearchCommandAction.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new ActionCommand(SearchCommandAction);
                
            }
        }

        /// <summary>
        /// Filters all ObjectsTable keys, not just the currently visible ones, so each search
        /// starts over from the full list.
        /// </summary>
        void SearchCommandAction()
        {
            ICollection allKeys = ObjectsTable.Keys;
            var results = new List<string>();

            // Splitting on single spaces can produce empty words. For example, "ab  cd" gives
            // "ab", "" and "cd", and an empty SearchText gives one empty word. An empty word is
            // contained in every string, so an empty search shows all keys.
            string[] words = SearchText.ToLower().Split(' ');

            foreach (string text in allKeys)
            {
                if (FitSearchText(text, words)) results.Add(text);
            }
            // Results are sorted by the string itself, so after a search the order can differ from
            // the order set by the list setters (for example, newest-first documents).
            results = results.OrderBy(res => res).ToList();

            VisibleObjects = results;
        }

        /// <summary>
        /// Lower-cases the key and requires every word to be a substring. For example, the words
        /// "oak" and "red" match "Red Oak(2)", whose lower-cased form "red oak(2)" contains both.
        /// </summary>
        bool FitSearchText(String textToSearch, IEnumerable<string> words)
        {
            string textToSearch2 = textToSearch.ToLower();

            return words.All(textToSearch2.Contains);
        }

        public virtual IList<Document> SelectedDocuments
        {
            get { return selectedDocuments; }
            set
            {
                if (value == selectedDocuments) return;

                selectedDocuments = value;
                RaisePropertyChanged(SelectedDocumentsProperty);
            }
        }

        public virtual IList<DocumentPosition> SelectedDocumentPositions
        {
            get { return selectedDocumentPositions; }
            set
            {
                if (value == selectedDocumentPositions) return;

                selectedDocumentPositions = value;
                RaisePropertyChanged("SelectedDocumentPositions");
            }
        }

        /// <summary>
        /// Assigning the same list instance returns early, so after changing an existing list in
        /// place it must be replaced by a new list to be mapped again.
        /// </summary>
        public virtual IList<string> SelectedObjects
        {
            get { return selectedObjects; }

            set
            {
                if (value == selectedObjects) return;

                selectedObjects = value;
                // Each non-null list gets a fresh selection list, so its own setter sees a new
                // reference and raises its change. Strings missing from ObjectsTable are skipped.
                if (ProductList != null)
                {
                    SelectedProducts = new List<Product>();
                    foreach (string text in selectedObjects)
                    {
                        if (ObjectsTable.ContainsKey(text)) SelectedProducts.Add((Product)ObjectsTable[text]);
                    }
                }
                if (OffersList != null)
                {
                    SelectedOfferItems = new List<OfferItem>();
                    foreach (string text in selectedObjects)
                    {
                        if (ObjectsTable.ContainsKey(text)) SelectedOfferItems.Add((OfferItem)ObjectsTable[text]);
                    }
                }
                if (ContractorList != null)
                {
                    SelectedContractors = new List<Contractor>();
                    foreach (string text in selectedObjects)
                    {
                        if (ObjectsTable.ContainsKey(text)) SelectedContractors.Add((Contractor)ObjectsTable[text]);
                    }
                }
                if (DocumentList != null)
                {
                    SelectedDocuments = new List<Document>();
                    foreach (string text in selectedObjects)
                    {
                        if (ObjectsTable.ContainsKey(text)) SelectedDocuments.Add((Document)ObjectsTable[text]);
                    }
                }
                if (DocumentPositionList != null)
                {
                    SelectedDocumentPositions = new List<DocumentPosition>();
                    foreach (string text in selectedObjects)
                    {
                        if (ObjectsTable.ContainsKey(text)) SelectedDocumentPositions.Add((DocumentPosition)ObjectsTable[text]);
                    }
                }
                if (StockList != null)
                {
                    SelectedStocks = new List<Stock>();
                    foreach (string text in selectedObjects)
                    {
                        if (ObjectsTable.ContainsKey(text)) SelectedStocks.Add((Stock)ObjectsTable[text]);
                    }
                }
                
                RaisePropertyChanged(SelectedObjectsProperty);
            }
        }

        public virtual IList<OfferItem> SelectedOfferItems
        {
            get { return selectedOfferItems; }
            set
            {
                if (value == selectedOfferItems) return;

                selectedOfferItems = value;
                RaisePropertyChanged(SelectedOfferItemsProperty);

            }
        }

        public virtual IList<Product> SelectedProducts
        {
            get { return selectedProducts; }
            set
            {
                if (value == selectedProducts) return;

                selectedProducts = value;
                RaisePropertyChanged(SelectedProductsProperty);
            }
        }
        
        
        public virtual IList<Stock> SelectedStocks
        {
            get { return selectedStocks; }
            set
            {
                if (value == selectedStocks) return;

                selectedStocks = value;
                RaisePropertyChanged("SelectedStocks");
            }
        }

        /// <summary>
        /// Replacing the list with a different instance raises the change, and the list setters
        /// rely on this when they assign a new empty list.
        /// </summary>
        public virtual IList<string> VisibleObjects
        {
            get { return visibleObjects; }
            set
            {
                if (value == visibleObjects) return;

                visibleObjects = value;
                RaisePropertyChanged(VisibleObjectsProperty);
            }
        }

        #endregion
    }
}
