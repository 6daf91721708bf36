/*
 * Startup runs in a fixed order: settings, culture and folders first, then a root Autofac
 * container that the plug-in components' modules extend before one shared lifetime scope is
 * opened. Services and view factories from that scope are published through the static
 * ApplicationContext for the rest of the program. Exit only disposes the idle observer, which
 * exists only after a successful login.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using Autofac;
using CalteNix.Addax.Config;
using CalteNix.Addax.Service;
using CalteNix.Addax.Services;
using CalteNix.Addax.Timers;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using CalteNix.Addax.Views;
using CalteNix.Addax.Views.ViewModels;
using CalteNix.AddaxServerApplication;

namespace CalteNix.Addax.App
{
    /// <summary>
    /// The program's start: reads the configuration, builds the container with the plug-ins found
    /// beside the program, shows the login window and then the main window.
    /// </summary>
    public partial class App : Application
    {
        private UserIdleObserver userIdleObserver;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            log4net.Config.XmlConfigurator.Configure();
            // Must run before the image path below, which reads the database location from this
            // configuration.
            XmlConfiguration.Init(Constants.PropertyFilePath);

            var culture = new CultureInfo("pl-PL");
            ApplicationContext.CurrentCulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            // WPF bindings format values with an element's Language, not the thread culture, so
            // this default makes every view show Polish dates and numbers; metadata can be
            // overridden only once per type.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(culture.IetfLanguageTag)));

            // A relative database path resolves against the current directory, so data\addax.db
            // gives <current directory>\data\Plants\, with a trailing separator so that file names
            // can be appended.
            Constants.PlantImageFilesPath = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(XmlConfiguration.get(Constants.DatabasePath))), "Plants") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Constants.TempFilesPath);
            Directory.CreateDirectory(Constants.BackupFolder);
            Directory.CreateDirectory(Constants.ImageFilesPath);

            var builder = new ContainerBuilder();
            builder.RegisterModule(new BasicModule());
            builder.RegisterType<LanguageManager>().SingleInstance();
            // Built before any plug-in loads, so the shared LanguageManager exists first.
            var rootContainer = builder.Build();

            var languageManager = rootContainer.Resolve<LanguageManager>();
            languageManager.CurrentCulture = culture;
            Resources["LanguageManager"] = languageManager;

            // Plug-ins are the CalteNix.Addax.*.dll files beside the program; each IComponent in
            // them hands its modules to the container.
            foreach (var file in Directory.GetFiles(Constants.ApplicationPath, "CalteNix.Addax.*.dll"))
                Assembly.LoadFrom(file);
            // Every loaded assembly is searched, not only the plug-ins, and each concrete
            // IComponent is created through its parameterless constructor.
            var components = AppDomain.CurrentDomain.GetAssemblies().SelectMany(GetLoadableTypes)
                .Where(t => typeof(IComponent).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract)
                .Select(t => (IComponent)Activator.CreateInstance(t)).ToList();
            var pluginBuilder = new ContainerBuilder();
            foreach (var module in components.SelectMany(c => c.GetModules()))
                pluginBuilder.RegisterModule(module);
            // Update adds the plug-ins' registrations to the already built container; in Autofac
            // the last registration of a service is its default, so a module can replace one from
            // BasicModule.
            pluginBuilder.Update(rootContainer);
            var scope = rootContainer.BeginLifetimeScope();
            // Components are activated only after all modules are registered, each with the one
            // scope the views are resolved from.
            foreach (var component in components)
                component.Activate(scope);

            ApplicationContext.PlusModuleLoaded = components.Any(c => c.Name == "PlusModule");
            ApplicationContext.StockService = scope.Resolve<IStockService>();
            ApplicationContext.ResolveMainView = () => scope.Resolve<MainView>();
            ApplicationContext.CreateLoginView = () => scope.Resolve<LoginView>();

            if (ApplicationContext.InServerMode)
            {
                // The notification server calls this listener back when another client saves.
                var host = new ServiceHost(typeof(UpdateClientService), new Uri("http://localhost:" + Constants.ClientServicePort + "/UpdateNotifyService"));
                host.AddServiceEndpoint(typeof(IUpdateNotifyService), new BasicHttpBinding(), "");
                host.Open();
                ApplicationContext.CreatedServiceHost = host;
            }

            var loginView = ApplicationContext.CreateLoginView();
            loginView.ShowDialog();
            // ShowDialog blocks until the login window closes; a close without a correct login
            // ends the program before the main window or idle observer exist.
            if (!((LoginViewModel)loginView.DataContext).LoggedInCorrectly)
            {
                Shutdown();
                return;
            }

            ApplicationContext.CreateNewMainWindow();
            MainWindow = Windows.OfType<MainView>().First();
            ShutdownMode = ShutdownMode.OnMainWindowClose;

            // An idle user is logged out after the database setting GeneralSettings/LogoutTimeout (seconds).
            var logoutTimeout = Convert.ToInt64(Configuration.Root["GeneralSettings"]["LogoutTimeout"].GetValue());
            // The timeout is passed in milliseconds, so a setting of 300 seconds gives 300000.
            userIdleObserver = new UserIdleObserver(10000, logoutTimeout * 1000);
            // An idle user locks the application rather than ending it.
            userIdleObserver.UserIdleTimeout += (s, args) => ApplicationContext.LockApplication();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Null when the login failed, since startup returned before creating it.
            if (userIdleObserver != null)
                userIdleObserver.Dispose();
            base.OnExit(e);
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // The exception's Types holds null for each type that could not load; the rest are
                // still returned.
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
