/*
 * Builds the main application window around a MainViewModel. Before InitializeComponent runs, it
 * queues actions in buildCommandActions: one for each tab's command rebuild, one for the tab item
 * rebuild and one for the top menu. After the window is built, it registers MainMenuPanel under
 * the key "mainMenuPanel" and passes the Closing event to ApplicationContext.CloseApplication. It
 * then binds shortcuts: Ctrl+L runs LogoutCommand, and F5, F6 and F7 run the commands
 * CommandHelper looks up by name. The title is built from the owner contractor's name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Users;
using System.Windows.Markup;
using System.Globalization;
using System.Windows.Threading;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Services;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.Views.ViewModels;
using CalteNix.Addax.Helpers;


namespace CalteNix.Addax.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : AdvancedWindow
    {
        
        public MainView(MainViewModel mainViewModel, TopMenuCreator menuCreator)
        {
            this.DataContext = mainViewModel;

            //adding build commands to queue to execute after completed main windows creation (buildCommandActions)
            foreach (MainTabItem mt in mainViewModel.MainTabItems)
            {
                // Tabs with no content are skipped, and the cast requires every non-null tab
                // content to be an AdvancedUserControl.
                if (mt.Content != null)
                    buildCommandActions.Add(((AdvancedUserControl)mt.Content).RebuildCommands);
            }
            buildCommandActions.Add(mainViewModel.RebuildTabItems);
            // The lambda reads TopMainMenu when it runs, not when it is queued, so it needs the
            // element that InitializeComponent creates.
            buildCommandActions.Add(() => menuCreator.CreateTopMenu(mainViewModel.TopMenuItems, TopMainMenu));
           
            InitializeComponent();

            //setting current culture as language for fields
            this.Language = XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);

            //registering utilities stackPanel
            registeredStackPanels.Add("mainMenuPanel", MainMenuPanel);

            // The event's cancel arguments are passed on, so CloseApplication receives the same
            // args object the window will check.
            Closing += (e, args) =>
                           ApplicationContext.CloseApplication(this, args);

            // The KeyBinding keeps the one command instance that LogoutCommand returns here.
            InputBindings.Add(
                new KeyBinding(LogoutCommand, new KeyGesture(Key.L,
                ModifierKeys.Control)));
            this.InputBindings.Add(
                new KeyBinding(CommandHelper.GetCommand("NewContractorCommand"), new KeyGesture(Key.F5)));
            // F6 is bound only when the plus module is loaded; F5 and F7 are always bound.
            if (ApplicationContext.PlusModuleLoaded)
                this.InputBindings.Add(
                    new KeyBinding(CommandHelper.GetCommand("NewInvoiceCommand"), new KeyGesture(Key.F6)));
            this.InputBindings.Add(
                new KeyBinding(CommandHelper.GetCommand("NewBillCommand"), new KeyGesture(Key.F7)));

            Title = Additional.PersonalData.OwnerContractor.Name + "- Addax  ";
            
        }

        /// <summary>
        /// Each read creates a new ActionCommand, and running it calls
        /// ApplicationContext.LockApplication.
        /// </summary>
        public ICommand LogoutCommand
        {
            get
            {
                return new Microsoft.Expression.Interactivity.Core.ActionCommand(ApplicationContext.LockApplication);
            }
        }

    }
}
