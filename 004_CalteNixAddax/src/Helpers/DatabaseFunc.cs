/*
 * Builds and holds the process-wide NHibernate session factory for a Firebird database, using
 * connection settings read through XmlConfiguration. The factory is created when the type is first
 * used and can later be rebuilt, or swapped for one that points at another database file. Each
 * build scans CalteNix.*.dll assemblies for fluent mappings and applies naming conventions. Those
 * conventions turn PascalCase type and property names into lower-case, underscore-separated table
 * and column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using FluentNHibernate.Automapping;
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Conventions.Instances;
using log4net;
using CalteNix.Addax.Tools;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Linq;
using NHibernate.Tool.hbm2ddl;
using CalteNix.Addax.Entities;
using User = CalteNix.Addax.Entities.User;
using CalteNix.Addax.Users;



namespace CalteNix.Addax.Helpers
{
    public class DatabaseFunc
    {


        /// <summary>
        /// Static initializers run in textual order, so this call runs while logger below is still
        /// null; that is why GetSessionFactory null-checks logger.
        /// </summary>
        private static ISessionFactory instance = GetSessionFactory();

        private static ILog logger = LogManager.GetLogger(typeof (DatabaseFunc));

        public static ISessionFactory SessionFactory
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// The old factory is closed and disposed before the new one is built, so sessions opened
        /// from it stop working; call this after settings change.
        /// </summary>
        public static void RefreshSessionFactory()
        {
            instance.Close();
            instance.Dispose();
            instance = GetSessionFactory();
        }

        private static ISessionFactory GetSessionFactory()
        {
            // Settings are loaded only when the database path is not yet known; a load failure is
            // logged and rethrown, so type initialization fails.
            if (XmlConfiguration.get(Constants.DatabasePath) == null)
            {
                try
                {

                    XmlConfiguration.Init(Constants.PropertyFilePath);
                }
                catch (Exception ex)
                {
                    Console.Out.WriteLine(
                        "Nie można załadować pliku konfiguracyjnego. Sprawdź lokację pliku lub jego poprawność. Niektóre funkcje mogą nie działać poprawnie.");
                    (logger ?? LogManager.GetLogger(typeof(DatabaseFunc))).Error("On init", ex);
                    throw;
                }
            }
            // The account comes from the settings; without them the built-in SYSDBA account is used.
            var databaseUser = XmlConfiguration.get(Constants.DatabaseUser);
            var databasePassword = XmlConfiguration.get(Constants.DatabasePassword) ?? "masterkey";
            // This default is an embedded connection string; it is kept unless a server address is
            // configured.
            var parameters = "user=" + (databaseUser ?? "sysdba") + ";Password=" + databasePassword + ";Database=" + XmlConfiguration.get(Constants.DatabasePath) + ";ServerType=1;Charset=UTF8";

            if (XmlConfiguration.get(Constants.ServerIp) != null)
            {
                // With a server address the network string is used, unless StayInLocalMode is
                // present, in which case the embedded string stays.
                if (XmlConfiguration.get(Constants.StayInLocalMode) == null) parameters = "user=" + (databaseUser ?? "SYSDBA") + ";Password=" + databasePassword + ";Database=" + XmlConfiguration.get(Constants.DatabasePath) + ";DataSource=" + XmlConfiguration.get(Constants.ServerIp) + ";Port=3050;Dialect=3;Charset=UTF8;Role=;Connection lifetime=15;Pooling=false;Packet Size=8192;ServerType=0;";
                // Server mode and the update subscription are switched on whenever a server
                // address exists, even if the embedded connection was kept.
                ApplicationContext.InServerMode = true;
                Services.ServiceCallHelper.SubscribeForUpdates();
            }
            if(logger == null)             logger = LogManager.GetLogger(typeof(DatabaseFunc));
            // The password is replaced by asterisks so the logged string does not expose it.
            logger.Warn("CONNECTION STRING:" + parameters.Replace("Password=" + databasePassword, "Password=***"));

            var s = Fluently.Configure().Database(new FirebirdConfiguration().ConnectionString(parameters)).Mappings(
                m =>
                {
                    var directory = new DirectoryInfo(Constants.ApplicationPath);
                    if (!directory.Exists) throw new IOException("Katalog z dllkami nie istnieje!!");
                    // Lazily loads every matching DLL found under the application path, subfolders
                    // included, and each one is registered in the loop below.
                    var assemblies =
                        directory.GetFiles("CalteNix.*.dll", SearchOption.AllDirectories)
                            .Select(@file => Assembly.LoadFile(@file.FullName));
                    foreach (var assembly in assemblies)
                    {
                        m.FluentMappings.AddFromAssembly(assembly);

                    }
                    // Conventions are added once, after all assemblies, and apply to every mapping
                    // registered above.
                    m.FluentMappings.Conventions.Add(NHibernateConventionHelper.GetFluentConventions().ToArray());
                }).BuildSessionFactory();
            return s;
        }

        /// <summary>
        /// Builds a separate embedded-mode factory for the given file, scanning the current working
        /// directory rather than the application path, and leaves the shared instance untouched.
        /// </summary>
        public static ISessionFactory CreateCustomSessionFactory(string databasePath)
        {
            var s = Fluently.Configure().Database(new FirebirdConfiguration().ConnectionString(
                        "User=sysdba;" +
                        "Password=cokolwiek;" +
                        "Database=" + databasePath + "; " +
                        "ServerType=1;" +  //0-dla serwera, 1 dla embedded
                        "Charset=UTF8; ")).
            Mappings(m =>
                {
                    var directory = new DirectoryInfo(".");
                    if (!directory.Exists) throw new IOException("Katalog z dllkami nie istnieje!!");
                    var assemblies =
                        directory.GetFiles("CalteNix.*.dll", SearchOption.AllDirectories)
                            .Select(@file => Assembly.LoadFile(@file.FullName));
                    foreach (var assembly in assemblies)
                    {
                        m.FluentMappings.AddFromAssembly(assembly);
                        
                    }
                    m.FluentMappings.Conventions.Add(NHibernateConventionHelper.GetFluentConventions().ToArray());
                }).BuildSessionFactory();
            return s;
        }

        /// <summary>
        /// The previous factory is dropped without Close or Dispose, unlike in
        /// RefreshSessionFactory.
        /// </summary>
        public static void ReplaceInstanceWith(ISessionFactory customSessionFactory)
        {
            instance = customSessionFactory;
        }
    }

    public static class NHibernateConventionHelper
    {
        public static IEnumerable<IConvention> GetFluentConventions()
        {
            // The table name is derived from the entity class name, for example OrderItem gives
            // order_item.
            yield return
                ConventionBuilder.Class.Always(x => x.Table(ToDbNotation(x.EntityType.Name)));


            yield return
                ConventionBuilder.Property.Always(x => x.Column(ToDbNotation(x.Property.Name)));
        }

        /// <summary>
        /// Throws on null or empty input, so every mapped type and property name must be non-empty.
        /// </summary>
        public static string ToDbNotation(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name.Length == 0)
            {
                throw new ArgumentException("string is empty", "name");
            }

            var sb = new StringBuilder();


            for (int i = 0; i < name.Length; i++)
            {
                if (char.IsUpper(name[i]) && i > 0)
                {
                    sb.Append('_');
                }
                sb.Append(char.ToLower(name[i]));
            }

            return sb.ToString();
        }
    }
}
