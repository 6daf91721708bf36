/*
 * Feeds the invoice control into the base view-action hook by calling the factory delegate given
 * at construction. Each CreateInvoiceControl call therefore returns whatever instance that
 * delegate produces.
 */
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Plus.Invoices.Views;
using System;
using System.Windows.Controls;

namespace CalteNix.Addax.Plus.Invoices.Views
{
    public class AdditionalViewActionInvoice : AdditionalViewAction
    {
        private Func<InvoiceControl> createInvoiceControl;

        public AdditionalViewActionInvoice(Func<InvoiceControl> createInvoiceControl)
        {
            this.createInvoiceControl = createInvoiceControl;
        }

        public override Control CreateInvoiceControl()
        {
            return createInvoiceControl();
        }
    }
}
