/*
 * Runs a list of upgrades in ascending UpgradeNumber order, each in its own session and
 * transaction taken from UpgradeDao. On success the transaction is committed and the session
 * closed. On any exception the transaction is rolled back, the session is closed and the exception
 * is rethrown, so the remaining upgrades in the list do not run.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.MainUpgrades.Upgrades.Database;
using NHibernate;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Upgrades;
using log4net;

namespace CalteNix.MainUpgrades.Upgrades.Helpers
{
    public class UpgradesExecutor
    {
        private UpgradeDao upgradeDao;

        public UpgradesExecutor(UpgradeDao upgradeDao)
        {
            this.upgradeDao = upgradeDao;
        }

        public void ExecuteUpgrades(IList<IExecutableUpgrade> upgradeList)
        {
            // sortujemy kolekcję upgradeów po numerze upgradeu, by je wykonywać kolejno
            var orderedUpgradeActions = upgradeList.OrderBy(upg => upg.UpgradeInfo.UpgradeNumber);

            // OrderBy is stable, so upgrades with equal numbers keep their list order.
            foreach (var actionToExecute in orderedUpgradeActions)
            {
                ExecuteUpgrade(actionToExecute);
            }
        }

        private void ExecuteUpgrade(IExecutableUpgrade executableUpgrade)
        {
            ISession session = null;
            ITransaction transaction = null;
            try
            {
                // A failed upgrade's session stays open until the catch below has rolled back and closed it.
                session = upgradeDao.GetSession();
                transaction = session.BeginTransaction();
                // The upgrade receives the open session, so its work joins this transaction.
                executableUpgrade.Execute(session);
                transaction.Commit();
                session.Close();
            }
            catch
            {
                if (transaction != null)
                    transaction.Rollback();
                if (session != null)
                    session.Close();
                // A bare throw keeps the original stack trace and stops the caller's loop.
                throw;
            }
        }
    }
}
