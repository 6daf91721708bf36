/*
 * Fits the purchase view into the AdditionalViewAction hook by calling the stored control factory
 * each time CreateInvoiceControl is asked for a control.
 */
using System;
using System.Windows.Controls;
using CalteNix.Addax.InnerClasses;

namespace CalteNix.Addax.Plus.Purchases.Views
{
    public class AdditionalViewActionPurchase : AdditionalViewAction
    {
        /// <summary>
        /// Widok zakupów
        /// </summary>
        private Func<PurchaseControl> createPurchaseControl;

        #region Constructor

        /// <summary>
        /// The factory is stored but not called, so no control exists until CreateInvoiceControl
        /// runs.
        /// </summary>
        public AdditionalViewActionPurchase(Func<PurchaseControl> createPurchaseControl)
        {
            this.createPurchaseControl = createPurchaseControl;
        }

        #endregion

        #region Public methods

        public override Control CreateInvoiceControl()
        {
            return createPurchaseControl();
        }
        #endregion
    }
}
