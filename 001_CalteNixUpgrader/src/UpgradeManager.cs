/*
 * Runs pending upgrades in ascending group-key order, and within a group by UpgradeNumber. Each
 * upgrade runs in its own session and transaction. An upgrade already recorded for its number and
 * type is skipped, unless it sets ForceNewVersion and carries a higher version. After a commit the
 * upgrade is recorded through UpgradeDao, and the session factory is refreshed so later upgrades
 * open sessions on the new factory. The first failure rolls back that upgrade's transaction and
 * rethrows, which stops the remaining upgrades; earlier ones stay committed and recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Upgrades;
using CalteNix.MainUpgrades.Upgrades.Database;
using NHibernate;
using NHibernate.Metadata;
using log4net;
using log4net.Config;
using NHibernate.Hql;
using NHibernate.Impl;

namespace CalteNix.Upgrader
{
    public class UpgradeManager
    {
        static readonly ILog logger = LogManager.GetLogger(typeof(UpgradeManager));

        /// <summary>
        /// The current factory, which RefreshSessionFactory replaces after each upgrade
        /// </summary>
        private ISessionFactory sessionFactory { get { return DatabaseFunc.SessionFactory; } }
        /// <summary>
        /// Used both to check whether an upgrade was already recorded and to record it after it
        /// runs.
        /// </summary>
        private UpgradeDao upgradeDao;

        public UpgradeManager()
        {
            upgradeDao = new UpgradeDao();
       }

        /// <summary>
        /// Keys {3, 1} are processed as group 1 and then group 3; a skipped upgrade returns false
        /// and prints nothing.
        /// </summary>
        public void UpgradeAll(Dictionary<int, IList<IExecutableUpgrade>> availableUpgrades)
        {

            //first let's get the order of attempting the upgrade
            var availableUpgradeKeys = availableUpgrades.Keys.OrderBy(key => key);

            //and now loop each upgrade number
            foreach (var upgradeKey in availableUpgradeKeys)
            {
                // OrderBy is stable, so upgrades with equal numbers keep their list order.
                var upgrades = availableUpgrades[upgradeKey].OrderBy(upg => upg.UpgradeInfo.UpgradeNumber);

                foreach (var upgrade in upgrades)
                {
                    if(ExecuteUpgrade(upgrade))
                    {
                        Console.Out.WriteLine("Executed upgrade number {0} of type {1} version {2}", upgrade.UpgradeInfo.UpgradeNumber, upgrade.UpgradeInfo.UpgradeType, upgrade.UpgradeInfo.UpgradeVersion);
                        logger.Warn(string.Format("Executed upgrade number {0} of type {1} version {2}", upgrade.UpgradeInfo.UpgradeNumber, upgrade.UpgradeInfo.UpgradeType, upgrade.UpgradeInfo.UpgradeVersion));
                    }
                }
                
            }

        }
        private bool ExecuteUpgrade(IExecutableUpgrade executableUpgrade)
        {
            //first check if upgrade is not already executed
            var info = upgradeDao.GetUpgradeFor(executableUpgrade.UpgradeInfo.UpgradeNumber, executableUpgrade.UpgradeInfo.UpgradeType);
            // If version 2 is already recorded, an incoming version 3 with ForceNewVersion runs
            // again, while an incoming version 2, or any version without ForceNewVersion, is
            // skipped.
            if (info != null && (!executableUpgrade.UpgradeInfo.ForceNewVersion || info.UpgradeVersion >= executableUpgrade.UpgradeInfo.UpgradeVersion ))
                return false;//already executed

            using (var session = sessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                try
                {
                    executableUpgrade.Execute(session);
                }
                catch (Exception ex)
                {
                    logger.Error(string.Format("On trying to Executeupgrade number {0} of type {1} version {2}", executableUpgrade.UpgradeInfo.UpgradeNumber, executableUpgrade.UpgradeInfo.UpgradeType, executableUpgrade.UpgradeInfo.UpgradeVersion), ex);
                    Console.Out.WriteLine("Error occured on upgrade number {0} of type {1} version {2}. Message:{3}", executableUpgrade.UpgradeInfo.UpgradeNumber, executableUpgrade.UpgradeInfo.UpgradeType, executableUpgrade.UpgradeInfo.UpgradeVersion, ex.Message);
                    // The rollback undoes only this upgrade; the rethrow ends UpgradeAll, and
                    // PerformUpdate then returns -1.
                    transaction.Rollback();
                    throw;
                }

                // The commit is reached only if Execute returned without throwing.
                transaction.Commit();
            }
            // The record is written after the commit, outside this upgrade's session.
            upgradeDao.SaveUpgrade(executableUpgrade.UpgradeInfo);
            // The sessionFactory property reads DatabaseFunc.SessionFactory on each use, so the
            // next upgrade opens its session on the refreshed factory.
            DatabaseFunc.RefreshSessionFactory();//to make session factory recreate schema
            return true;

        }


        
        



    }
}
