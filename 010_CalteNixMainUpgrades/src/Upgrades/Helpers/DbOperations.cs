using NHibernate;
using System.Collections.Generic;

namespace CalteNix.MainUpgrades.Upgrades.Helpers
{
    public static class DbOperations
    {
        /// <summary>
        /// Checks if table with given name already exist.
        /// </summary>
        /// <param name="name">Name of table to check</param>
        public static bool TableExist(string name, ISession session)
        {
            // RDB$RELATIONS is the Firebird system catalog; the name is compared exactly, so it
            // must match the stored (usually upper-case) table name.
            const string sqlQuery = "SELECT RDB$RELATION_NAME FROM RDB$RELATIONS where RDB$RELATION_NAME=:name";

            var query = session.CreateSQLQuery(sqlQuery);
            query.SetString("name", name);

            IList<string> data = query.List<string>();

            // Any matching row means the table exists; an empty result means it does not.
            return data.Count > 0;
        }
    }
}
