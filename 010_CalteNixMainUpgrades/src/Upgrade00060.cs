using System;
using CalteNix.MainUpgrades.Upgrades.Entities;
using NHibernate;
using CalteNix.Addax.Helpers;
namespace CalteNix.MainUpgrades
{
    /// <summary>
    /// Adds counter row 28 for client orders of missing items (subtype 1), which number their
    /// documents on it; it starts at 1 and resets monthly, as the client orders' counter does.
    /// </summary>
    [UpgradeClass(Enabled = true , UpgradeNumber = 60 )]
    public class Upgrade00060 : MainUpgradeBase 
    {
        public override void Execute(ISession session)
        {
            session.CreateSQLQuery(
                 @"INSERT INTO COUNTER( ID, COUNTER_NUMBER, CURRENT_VALUE, RESET_TYPE_AS_STRING, LAST_RESET_DATE)
				VALUES ( :id, :counterNumber, :currentValue, :resetType, :lastResetDate)")
                .SetParameter("id", 28L)
                .SetParameter("counterNumber", DocumentHelpers.GetCounterNumber(Addax.Enumerations.DocumentTypes.ClientOrderDocument, 1))
                .SetParameter("currentValue", 1L)
                .SetParameter("resetType", "Monthly")
                .SetParameter("lastResetDate", new DateTime(2013, 1, 1, 12, 0, 0))
                .UniqueResult();
        }
    }
}
