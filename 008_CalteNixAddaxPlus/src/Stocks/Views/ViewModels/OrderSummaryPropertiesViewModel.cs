/*
 * Holds the options for an order summary as bindable flags that raise change notifications: three
 * below-quantity thresholds and supplier sorting. A SaveConfirmed flag records whether the dialog
 * was closed by saving; saving sets it and closes, while closing any other way clears it.
 */
using System.Windows.Controls;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Service;
using NHibernate;
using NHibernate.Loader.Custom;
using Microsoft.Expression.Interactivity.Core;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace CalteNix.Addax.Plus.Stocks.Views.ViewModels
{
    public class OrderSummaryPropertiesViewModel : EntityViewModel<Stock>
    {
        public const string BelowMinimalQuantitiesProperty = "BelowMinimalQuantities";
        public const string BelowLowQuantitiesProperty = "BelowLowQuantities";
        public const string BelowOptimalQuantitiesProperty = "BelowOptimalQuantities";
        public const string SortBySuppliersProperty = "SortBySuppliers";
       
        public bool BelowMinimalQuantities
        {
            get 
            { 
                return belowMinimalQuantities; 
            }
            set 
            { 
                belowMinimalQuantities = value;
                RaisePropertyChanged(BelowMinimalQuantitiesProperty);
            }
        }

        public bool BelowLowQuantities
        {
            get 
            { 
                return belowLowQuantities; 
            }
            set 
            { 
                belowLowQuantities = value;
                RaisePropertyChanged(BelowLowQuantitiesProperty);
            }
        }

        public bool BelowOptimalQuantities
        {
            get 
            { 
                return belowOptimalQuantities; 
            }
            set 
            { 
                belowOptimalQuantities = value;
                RaisePropertyChanged(BelowOptimalQuantitiesProperty);
            }
        }

        public bool SortBySuppliers
        {
            get
            {
                return sortBySuppliers;
            }
            set
            {
                sortBySuppliers = value;
                RaisePropertyChanged(SortBySuppliersProperty);
            }
        }

        /// <summary>
        /// False until SaveCommandAction runs; read it after the dialog closes to tell a confirmed
        /// choice from a cancelled one.
        /// </summary>
        public bool SaveConfirmed { get; set; }

        private bool belowMinimalQuantities;
        private bool belowLowQuantities;
        private bool belowOptimalQuantities;
        private bool sortBySuppliers;
        public OrderSummaryPropertiesViewModel()
        {
            SaveConfirmed = false;
            // Only the minimal-quantity threshold starts selected; the other flags keep their
            // false default. The assignment goes through the setter, so a notification is raised
            // even during construction.
            BelowMinimalQuantities = true;
        }

       
        public override bool SaveCommandAction()
        {
            // Set before CloseAction so the flag is already true when the window closes. Returning
            // true reports the save as done.
            SaveConfirmed = true;
            CloseAction();
            return true;
        }

        public override void CloseCommandAction()
        {
            // Dismissing without saving leaves the flag false, even if it had been set earlier.
            SaveConfirmed = false;
        }

    }
}
