using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;
using NHibernate;
using NHibernate.Linq;

namespace CalteNix.Addax.Config.Database
{
    /// <summary>
    /// Handles the saving and retrieval from/to the configuration database.
    /// </summary>
    public class ConfigNodeDao : IConfigNodeDao
    {
        private ISessionFactory factory { get { return DatabaseFunc.SessionFactory; } }

        /// <summary>
        /// Creates a new instance; sessions are opened on the current nhibernate-factory.
        /// </summary>
        public ConfigNodeDao()
        {
        }

        /// <summary>
        /// All nodes are loaded with their parents eagerly, so the tree can be walked after the
        /// session closes; the root is the single node without a parent, and more than one such
        /// node makes SingleOrDefault throw.
        /// </summary>
        public ConfigNode GetAllConfigNodes()
        {
            using (ISession session = factory.OpenSession())
            {
                var result = session.QueryOver<ConfigNode>()
                    .Fetch(node => node.Parent).Eager.List();
                return result.SingleOrDefault(node => node.Parent == null);
            }
        }
        /// <summary>
        /// Saves a node and its tree in the database
        /// </summary>
        /// <param name="item">Root node of the tree to save</param>
        public void SaveConfigNode(ConfigNode item)
        {
            using (ISession session = factory.OpenSession())
            {
                using (ITransaction tx = session.BeginTransaction())
                {
                    PersistNode(item, session);
                    tx.Commit();
                }
            }
            // The saved flags are reset only after the commit, so a failed commit leaves the nodes
            // marked for saving.
            item.Saved();
        }

        /// <summary>
        /// Recursive method, which saves all the nodes which have the required flag (not saved/removed)
        /// </summary>
        /// <param name="item">Item to save</param>
        /// <param name="session">Database-session</param>
        private void PersistNode(ConfigNode item, ISession session)
        {
            // A node that needs no save is skipped together with all of its children.
            if (!item.RequireSave) return;
            item.ModificationTime = DateTime.Now;
            if (item.Removed)
                session.Delete(item);
            else {
                if (item.Id.HasValue)
                    session.Update(item);
                else
                    session.Save(item);
            }
            foreach (ConfigNode childNode in item.Children)
            {
                PersistNode(childNode, session);
            }
        }
    }
}
