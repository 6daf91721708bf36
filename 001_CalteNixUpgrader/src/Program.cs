/*
 * Console entry point that loads settings from the property file and picks the database. That is
 * the configured one, or a file named after "-databasePath", in which case the session factory is
 * swapped for it. It then asks UpgradeDao for pending upgrades and passes them to UpgradeManager.
 * Configuration must be loaded before anything else, and the factory swap happens before any
 * upgrade work starts. Exit code 0 means success or nothing to do, -1 means an upgrade failed, and
 * -2 means an exception escaped PerformUpdate, such as a configuration or argument error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CalteNix.Addax;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Upgrades;
using CalteNix.MainUpgrades.Upgrades.Database;
using NHibernate;
using log4net;
using log4net.Config;

namespace CalteNix.Upgrader
{
    class Program
    {
        static readonly ILog Logger = LogManager.GetLogger(typeof(Program));

		static int Main(string[] args)
		{
			// log4net is configured before anything else so that failures inside PerformUpdate can
			// be logged.
			XmlConfigurator.Configure();
			try
			{
				var result = PerformUpdate(args);
				// Only the upgrade-failure code -1 breaks into an attached debugger; -2 and 0
				// return directly.
				if (result == -1 && Debugger.IsAttached)
					Debugger.Break();
				return result;
			}
			catch (Exception ex)
			{
				Logger.Error(ex.ToString());
				// -2 separates errors thrown outside the guarded upgrade block, such as a bad
				// config or database path, from an upgrade failure (-1).
				return -2;
			}
		}
		public static int PerformUpdate(string[] args)
        {
            Logger.Info("Begin upgrade process.");
            Console.Out.WriteLine("Przeprowadzam aktualizację bazy danych.");
            {
				try
				{
					CalteNix.Addax.XmlConfiguration.Init(Constants.PropertyFilePath);
				}
				catch (Exception ex)
				{
					Console.Out.WriteLine("Nie można załadować pliku konfiguracyjnego. Sprawdź lokację pliku lub jego poprawność. Niektóre funkcje mogą nie działać poprawnie.");
					Logger.Error("On init", ex);
					// The rethrown exception reaches Main, which logs it and returns -2.
					throw;//there is no way to continue upgrade without settings
				}
            }
            if (args.Any(arg => arg == "-databasePath"))
            {
                // The path is the argument right after the first occurrence of the flag; for args
                // {"-databasePath", "a.db"} the index is 1.
                int argIndex = args.ToList().IndexOf("-databasePath") + 1;
                // When the flag is the last argument, argIndex equals the argument count, so there
                // is no path to read.
                if (args.Count() <= argIndex)
                    throw new Exception("Missing database path while '-databasePath' argument provided");
                if(!File.Exists(args[argIndex]))
                    throw new Exception("Database file does not exist:'"+args[argIndex]+"'.");

               // UpgradeManager reads DatabaseFunc.SessionFactory for its sessions, so the
               // replacement must happen before the upgrade block below.
               var newFactory = DatabaseFunc.CreateCustomSessionFactory(args[argIndex]);
               DatabaseFunc.ReplaceInstanceWith(newFactory);
               Console.Out.WriteLine("Lokalizacja bazy danych:"+args[argIndex]);
               Logger.Info("Lokalizacja bazy danych:"+args[argIndex]);
            }
            else
            {
                // Without the flag the factory is left alone and the configured path is only
                // reported.
                Console.Out.WriteLine("Lokalizacja bazy danych:"+XmlConfiguration.get(Constants.DatabasePath));
                Logger.Info("Lokalizacja bazy danych:"+XmlConfiguration.get(Constants.DatabasePath));
            }
			try
            {
                var upgradeDao = new UpgradeDao();
                var availableUpgrades = upgradeDao.GetAvailableUpgrades();
				// Returning early skips creating UpgradeManager when nothing is pending.
				if (!upgradeDao.CheckIfUpgradesAvailable(availableUpgrades))
				{
						Console.Out.WriteLine("Brak aktualizacji do wykonania.");
						Logger.Info("Brak aktualizacji do wykonania.");
						return 0;//do not go any further 
				}
                var mgr = new UpgradeManager();
                Logger.Info(string.Format("Beginning upgrade with {0} registered upgrades",availableUpgrades.Count));
                mgr.UpgradeAll(availableUpgrades);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Each nested cause is logged as its own entry, walking the chain until
                // InnerException is null.
                for (var innerExceptionHolder = ex.InnerException; innerExceptionHolder != null; innerExceptionHolder=innerExceptionHolder.InnerException)
                {
                    Logger.Error(innerExceptionHolder);
                }
                
                Console.Out.WriteLine("Aktualizacja bazy danych się nie powiodła!!!");
                return -1;
            }
            Logger.Warn("Aktualizacja przeprowadzona poprawnie.");
            Console.Out.WriteLine("Aktualizacja przeprowadzona poprawnie.");
            return 0;
        }
    }

}
