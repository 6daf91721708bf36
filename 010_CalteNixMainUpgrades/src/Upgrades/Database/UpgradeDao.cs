/*
 * Reads and writes the UPGRADE table that records which upgrades have run, and decides whether an
 * upgrade run is needed. Every session comes from the shared factory in DatabaseFunc, and each
 * method opens and disposes its own session, except GetSession, which hands an open session to the
 * caller. CheckIfUpgradesAvailable creates the table on first use and compares the stored rows
 * with the discovered upgrades. GetUpgradeFor returns the highest stored version for a number and
 * type, and SaveUpgrade stores a row in its own transaction.
 */
using System.Linq.Expressions;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Upgrades;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Dialect;

using System.Collections.Generic;
using System.Linq;
using CalteNix.MainUpgrades.Upgrades.Helpers;
using CalteNix.Addax;

namespace CalteNix.MainUpgrades.Upgrades.Database
{
    public class UpgradeDao
    {
        /// <summary>
        /// Read from DatabaseFunc.SessionFactory on every access, so this class keeps no session or
        /// factory state of its own.
        /// </summary>
        private ISessionFactory factory { get { return DatabaseFunc.SessionFactory; } }
        /// <summary>
        /// Caches the dialect once the Dialect getter has run for the first time.
        /// </summary>
        private Dialect dialect;

        /// <summary>
        /// Required SQL script 1
        /// </summary>
        private const string sql1 = "CREATE TABLE UPGRADE (\r\n" +
                                    "ID BIGINT NOT NULL,\r\n" +
                                    "UPGRADE_NUMBER INTEGER NOT NULL,\r\n" +
                                    "UPGRADE_VERSION INTEGER NOT NULL,\r\n" +
                                    "UPGRADE_TYPE VARCHAR(120) NOT NULL)";

        /// <summary>
        /// Required SQL script 2
        /// </summary>
        private const string sql2 = "ALTER TABLE UPGRADE ADD PRIMARY KEY (ID)";

        /// <summary>
        /// Required SQL script 3
        /// </summary>
        private const string sql3 = "CREATE GENERATOR UPGRADE_ID_SEQ;";

        public UpgradeDao()
        {
        }

        public Dialect Dialect
        {
            get
            {
                using (var session = factory.OpenSession())
                {
                    // The first call reads the dialect from the session's factory and stores it.
                    // Later calls still open and dispose a session, but return the cached value.
                    return dialect ?? (dialect = session.GetSessionImplementation().Factory.Dialect);
                }
            }
        }

        public Dictionary<int, IList<IExecutableUpgrade>> GetAvailableUpgrades()
        {
            // Scans the application folder and its subfolders. Results come back as lists keyed by
            // TypePriority, in a fresh dictionary on each call.
            return new UpgradeRegisterer().RegisterAllUpgrades(new[] { Constants.ApplicationPath });
        }

        public Upgrade GetUpgradeFor(uint upgradeNumber, string upgradeType)
        {
            using (ISession session = factory.OpenSession())
            {
                var upgrades = session.QueryOver<Upgrade>().Where(up => up.UpgradeNumber == upgradeNumber && up.UpgradeType == upgradeType).List();
                // Picks the row with the largest UpgradeVersion. With no rows the result is null,
                // because the predicate never runs. With versions 1, 3, 3, SingleOrDefault throws,
                // since two rows match the maximum.
                var upgrade = upgrades.SingleOrDefault(upg => upg.UpgradeVersion == upgrades.Max(up => up.UpgradeVersion));
                return upgrade;
            }
        }

        /// <summary>
        /// Zapis upgradeu do bazy danych.
        /// </summary>
        public void SaveUpgrade(Upgrade upgrade)
        {
            using (ISession session = factory.OpenSession())
            using (ITransaction transaction = session.BeginTransaction())
            {
                // SaveOrUpdate inserts or updates depending on the entity's identifier state, and
                // the commit makes the row visible to later checks.
                session.SaveOrUpdate(upgrade);
                transaction.Commit();
            }
        }

        public bool CheckIfUpgradesAvailable(Dictionary<int, IList<IExecutableUpgrade>> upgradesDictionary)
        {
            using (ISession session = factory.OpenSession())
            {
                if (!DbOperations.TableExist("UPGRADE", session))
                {
                    // Creates the table, its primary key and the generator in one transaction. The
                    // generator name matches UpgradeMapping.getSeqName.
                    var transaction = session.BeginTransaction();
                    ((ISQLQuery)session.CreateSQLQuery(sql1)).UniqueResult();
                    ((ISQLQuery)session.CreateSQLQuery(sql2)).UniqueResult();
                    ((ISQLQuery)session.CreateSQLQuery(sql3)).UniqueResult();
                    transaction.Commit();
                    // A freshly created table holds no executed upgrades, so an upgrade run is
                    // always needed.
                    return true;
                }
                // Loads every stored row, including older versions of the same upgrade.
                var listOfExecutedUpgraders = session.QueryOver<Upgrade>().List<Upgrade>();

                // jesli jakis z upgradow nie zostal rozpoczety lub zakonczony, to wlaczamy migracje
                if(upgradesDictionary.Values.SelectMany(upgradesList => upgradesList).Where(upgr => upgr.UpgradeInfo.IsEnabled).Any((upgrade =>
                    !listOfExecutedUpgraders.Any(up => up.UpgradeType == upgrade.UpgradeInfo.UpgradeType && up.UpgradeNumber == upgrade.UpgradeInfo.UpgradeNumber))) )
                {
                    // Example: an enabled upgrade with type A and number 5 has no stored row with
                    // that pair, so the run is needed.
                    return true;
                }

                // jesli jakis z upgradow tego wymaga (forceVersion) zrob startupdb
                if(upgradesDictionary.Values.SelectMany(upgradesList => upgradesList).Where(upgr => upgr.UpgradeInfo.IsEnabled && upgr.UpgradeInfo.ForceNewVersion).Any((upgrade =>
                    !listOfExecutedUpgraders.Any(up => up.UpgradeType == upgrade.UpgradeInfo.UpgradeType && up.UpgradeNumber == upgrade.UpgradeInfo.UpgradeNumber && up.UpgradeVersion >= upgrade.UpgradeInfo.UpgradeVersion))) )
                {
                    // Example: a forced upgrade declares version 3, but the stored rows for its
                    // type and number reach only version 2, so the run is needed.
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The caller owns the returned session and must close it, as UpgradesExecutor does.
        /// </summary>
        public ISession GetSession()
        {
            return factory.OpenSession();
        }
    }
}
