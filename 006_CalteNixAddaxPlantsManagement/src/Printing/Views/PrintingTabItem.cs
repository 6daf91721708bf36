using CalteNix.Addax.Helpers;
using CalteNix.Addax.Views.ViewCreators;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;

namespace CalteNix.Addax.PlantsManagement.Printing.Views
{
    // patrz TabItemsCreator i MainTabItem
    // pozwala dodac ekran do listy tabów (lista sterowana przez _access-rights)

    public class PrintingTabItem : MainTabItem
    {
        /// <summary>
        /// Fixed key that identifies this tab in the tab list.
        /// </summary>
        public override string TabItemName
        {
            get { return "PrintingTabItem"; }
        }

        /// <summary>
        /// Position of this tab in the tab order.
        /// </summary>
        public override int TabItemIndex
        {
            get { return 100; }
        }

        // jakie OD RAZU prawa dostępu są wymagane by pokazać tak item
        public override List<AccessRights.AccessRight> RequiredAccessRights
        {
            // Returns a new list on every call. Users without the label browse right never see
            // this tab.
            get
            {
                return new List<AccessRight>
                           {
                               LabelsAccessRights.GetLabelBrowseAccessRight()
                           };
            }
        }

        // wedlug pomyslu zastosowania autofac
        private readonly Func<PrintingLabels> printingLabels;

        /// <summary>
        /// The factory is kept so CreateNewWindow can build a fresh control later. Each control
        /// gets a back-reference to this tab so its clean button can call back.
        /// </summary>
        public PrintingTabItem(Func<PrintingLabels> printingLabels)
        {
            Header = LabelsStrings.ResourceManager.GetString("Labels", Thread.CurrentThread.CurrentCulture);

            var printingwindow = printingLabels();
            printingwindow.TabItem = this;
            Content = printingwindow;
            Style = ControlHelper.GetResource<Style>("/CalteNix.Addax;component/Controls/Styles/TabItemStyle.xaml");
            this.printingLabels = printingLabels;   // zapamietuj delegata
        }

        /// <summary>
        /// Swaps in a new PrintingLabels with a fresh view model, which drops all entered rows. The
        /// header and style stay as they are.
        /// </summary>
        public void CreateNewWindow()
        {
            var printingWindow = printingLabels();    // tworz nowy obiekt z danej fabryki
            printingWindow.TabItem = this;
            Content = printingWindow;
        }
    }
}
