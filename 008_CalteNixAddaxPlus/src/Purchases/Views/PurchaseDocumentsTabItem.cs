/*
 * Main-window tab that hosts a PurchaseControl. It shows a localized "Purchases" header and uses
 * the shared tab style. It has the fixed name "PurchaseTabItem" and index 15, and requires the
 * purchase browse right.
 */
using System.Collections.Generic;
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views.ViewCreators;

namespace CalteNix.Addax.Plus.Purchases.Views
{
    internal class PurchaseDocumentsTabItem : MainTabItem
    {
        #region Constructor

        public PurchaseDocumentsTabItem(PurchaseControl purchaseControl)
        {
            // The header is read by key with ApplicationContext.CurrentCulture rather than through
            // the typed PurchaseStrings.Purchases property.
            Header = PurchaseStrings.ResourceManager.GetString("Purchases", ApplicationContext.CurrentCulture);
            Content = purchaseControl;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
        }
        #endregion

        #region Public properties

        public override string TabItemName
        {
            get { return "PurchaseTabItem"; }
        }

        public override int TabItemIndex
        {
            get { return 15; }
        }

        public override List<AccessRight> RequiredAccessRights
        {
            get
            {
                // Each read builds a new list holding one fresh browse right.
                return new List<AccessRight>(new[] { PurchaseAccessRights.GetPurchaseBrowseAccessRight() });
            }
        }
        #endregion
    }
}
