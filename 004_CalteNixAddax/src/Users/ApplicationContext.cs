using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Controls;
using System.Windows;
using CalteNix.Addax.Views.ViewModels;
using CalteNix.Addax.Config;
using NHibernate.Criterion;
using CalteNix.Addax.Helpers;
using System.ComponentModel;
using NHibernate.Impl;
using CalteNix.Addax.Backups;
using CalteNix.Addax.InterfaceTools;
using NHibernate;
using CalteNix.Addax.Views;
using System.ServiceModel;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.Services;
using CalteNix.Addax.Service;

namespace CalteNix.Addax.Users
{
    /// <summary>
    /// Process-wide state for the signed-in user, the open windows, locking and shutdown.
    /// </summary>
    public static class ApplicationContext
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger( typeof( ApplicationContext ) );
        private static List<AdvancedWindow> openedWindows = new List<AdvancedWindow>();
        /// <summary>
        /// Stores main window of the application.
        /// </summary>
        private static AdvancedWindow mainWindow;
        /// <summary>
        /// Delegate type representing function which takes given window and sets it as hidden.
        /// </summary>
        /// <param name="windowToHide"></param>
        private delegate void HideShowWindowDelegate( Window windowToHide );
        /// <summary>
        /// Stores value that indicate whether current window shouldn't close application
        /// </summary>
        private static bool doNotCloseApp = false;

        public static User CurrentUser { get; set; }
        public static System.Globalization.CultureInfo CurrentCulture { get; set; }

        public static Func<MainView> ResolveMainView { get; set; }
        public static bool PlusModuleLoaded { get; set; }
        public static bool IsDemoVersion
        {
            get { return true; }
        }

        public static Func<LoginView> CreateLoginView { get; set; }

        /// <summary>
        /// Stores service host
        /// </summary>
        public static ServiceHost CreatedServiceHost { get; set; }

        public static bool UseGrossValues
        {
            get
            {
                // Throws if the setting is missing or does not hold a bool.
                return (bool)Configuration.Root["OfferItems"]["GrossPriceInput"].GetValue();
            }
        }

        public static bool InServerMode { get; set; }
        public static IStockService StockService { get; set; }

        #region public methods
        /// <summary>
        /// Closes application if current user has right permissions and common critera are met.
        /// </summary>
        /// <param name="loginView"></param>
        /// <param name="cancelEventArgs"></param>
        public static void CloseApplication( AdvancedWindow loginView, CancelEventArgs cancelEventArgs )
        {
            // The flag is set while this class closes windows, so close requests arriving then go
            // through without the question and without another backup.
            if( doNotCloseApp )
                return;
            if( !InteractionHelper.ShowConfirmationQuestion( "Czy chcesz zamknąć aplikację?", InteractionHelper.ConfirmationType.Custom ) )
            {
                // Declining cancels the close of the calling window.
                cancelEventArgs.Cancel = true;
                return;
            }

            doNotCloseApp = true;
            PerformAutomaticBackup();
            PerformCleanup();

            // The calling window is already closing, so it is taken off the list rather than
            // closed again.
            RemoveWindow( loginView );
            CloseAllWindows();

            doNotCloseApp = false;

            if( InServerMode )
            {
                ServiceCallHelper.UnsubscribeFromUpdates();
                if( CreatedServiceHost != null )
                    CreatedServiceHost.Close();
            }
        }

        /// <summary>
        /// Skipped in server mode. There is one folder per day, and an earlier backup from the same
        /// day is deleted, so the last close of the day wins. Failures are only logged, so shutdown
        /// continues.
        /// </summary>
        private static void PerformAutomaticBackup()
        {
            try
            {
                if( InServerMode )
                    return;
                var folderName = System.IO.Path.Combine( Constants.BackupFolder, string.Format( "{0:yyyy-MM-dd}", DateTime.Now ) );
                if( System.IO.Directory.Exists( folderName ) )
                    System.IO.Directory.Delete( folderName, true );
                BackupCreator bkpCreator = new BackupCreator();
                bkpCreator.ManageCreatedBackups();
                bkpCreator.CreateBackup( "tempClosingBackup", folderName, null, false );
            }
            catch( Exception ex )
            {
                Log.Error( ex );
            }
        }

        private static bool isLocked = false;
        /// <summary>
        /// Locks application so that none functionality is available to use.
        /// </summary>
        public static void LockApplication()
        {
            // A second lock while already locked is ignored, and nothing happens before a main
            // window exists.
            if( isLocked || mainWindow == null )
                return;
            isLocked = true;
            List<AdvancedWindow> windowsCopy = openedWindows.ToList();
            foreach( AdvancedWindow window in windowsCopy )
            {
                // Invoke runs each hide on the window's own thread and waits, so locking may be
                // started from another thread.
                window.Dispatcher.Invoke( new HideShowWindowDelegate( HideWindow ), window );
            }
            // ShowDialog inside blocks until the login window closes.
            mainWindow.Dispatcher.Invoke( new ShowLoginDelegate( ShowLoginWindow ) );
        }

        private delegate void ShowLoginDelegate();

        private static void ShowLoginWindow()
        {
            LoginView mLoginView = CreateLoginView();
            mLoginView.ShowDialog();
            // Commands are rebuilt so each window matches the access rights of whoever logged in.
            // On failure isLocked stays true and every window except login windows closes.
            if( ((LoginViewModel)mLoginView.DataContext).LoggedInCorrectly )
            {
                isLocked = false;
                foreach( AdvancedWindow window in openedWindows )
                {
                    window.RebuildCommands();
                    window.Dispatcher.Invoke( new HideShowWindowDelegate( ShowWindow ), window );
                }
            }
            else//if not logged in successfully then close
            {
                var copy = openedWindows.ToList();
                foreach( AdvancedWindow window in copy )
                {
                    window.Dispatcher.Invoke( new HideShowWindowDelegate( CloseWindow ), window );
                }
            }
        }

        private static void HideWindow( Window windowToHide )
        {
            windowToHide.Visibility = Visibility.Hidden;
        }

        private static void ShowWindow( Window windowToHide )
        {
            windowToHide.Visibility = Visibility.Visible;
        }

        private static void CloseWindow( Window windowToClose )
        {
            // Login windows are skipped, so the one on screen is never closed from here.
            if( windowToClose is LoginView )
                return;
            windowToClose.Close();
        }

        /// <summary>
        /// Stores given window in context.
        /// </summary>
        /// <param name="newWindow"></param>
        public static void AddWindow( AdvancedWindow newWindow )
        {
            // Duplicates are ignored, and the last MainView added becomes the main window.
            if( openedWindows.Contains( newWindow ) )
                return;
            openedWindows.Add( newWindow );
            if( newWindow is MainView )
                mainWindow = (MainView)newWindow;
        }

        /// <summary>
        /// Removes given window from the context.
        /// </summary>
        /// <param name="window"></param>
        public static void RemoveWindow( AdvancedWindow window )
        {
            if( openedWindows.Contains( window ) )
                openedWindows.Remove( window );
        }

        /// <summary>
        /// Reloads user - closes all child windows, reloads toolbar with buttons according to new user access rights.
        /// </summary>
        public static void ReloadUser()
        {
            // Requires a main window. The flag stops child windows closed here from asking to
            // close the application.
            doNotCloseApp = true;
            CloseAllWindowsExceptMain();
            mainWindow.RebuildCommands();
            mainWindow.Show();
            doNotCloseApp = false;
        }

        #endregion
        /// <summary>
        /// Closes all opened windows
        /// </summary>
        private static void CloseAllWindows()
        {
            var copy = openedWindows.ToList();
            foreach( AdvancedWindow window in copy )
            {
                window.Dispatcher.Invoke( new HideShowWindowDelegate( CloseWindow ), window );
                RemoveWindow( window ); // better slow than cpu halting windows after close
            }
        }

        /// <summary>
        /// Closes all opened windows instead of the root window.
        /// </summary>
        private static void CloseAllWindowsExceptMain()
        {
            var copy = openedWindows.ToList();
            foreach( AdvancedWindow window in copy )
            {
                if( window != mainWindow )
                {
                    window.Dispatcher.Invoke( new HideShowWindowDelegate( CloseWindow ), window );
                    RemoveWindow( window ); // better slow than cpu halting windows after close
                }
            }
        }

        /// <summary>
        /// Creates new main window, stores it in context and shows it.
        /// </summary>
        public static void CreateNewMainWindow()
        {
            MainView mainView = ResolveMainView();
            AddWindow( mainView );
            mainView.Show();
        }

        /// <summary>
        /// Performs delete of redundant db entries.
        /// </summary>
        private static void PerformCleanup()
        {
            // Errors are swallowed. A transaction disposed without Commit is rolled back, so
            // nothing partial is kept.
            using( ISession session = DatabaseFunc.SessionFactory.OpenSession() )
            {
                using( ITransaction transaction = session.BeginTransaction() )
                {
                    try
                    {
                        var queryString = "Delete from Document_Position dp where dp.Document_ID IS NULL";
                        var query = session.CreateSQLQuery( queryString );
                        query.UniqueResult();

                        transaction.Commit();
                    }
                    catch( Exception )
                    {
                        //Ignore exception - only fail of this function.
                    }
                }
            }
        }
        #region mainwindow helpers

        /// <summary>
        /// Gets collections of main tab items.
        /// </summary>
        /// <returns></returns>
        public static List<MainTabItem> GetMainTabItems()
        {
            // Throws if no main window exists or its DataContext is not a MainViewModel.
            return ((MainViewModel)mainWindow.DataContext).MainTabItems;
        }
        #endregion
    }
}
