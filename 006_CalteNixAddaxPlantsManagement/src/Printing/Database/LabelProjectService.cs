/*
 * Wraps label project data access in per-call NHibernate sessions. Each public method opens a
 * fresh session from the factory handed to the base class, delegates to the ILabelProjectDao and
 * disposes the session before returning. Writes run inside a transaction that is committed after
 * the DAO call, while reads run without one. The names from GetListOfProjectsFor come back sorted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq;

using CalteNix.Addax.Database;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.Services;

namespace CalteNix.Addax.PlantsManagement.Printing.Database
{
    public class LabelProjectService : ServiceBase, ILabelProjectService
    {
        /// <summary>
        /// The DAO keeps no session of its own, so every call passes it the session made by
        /// NewSession.
        /// </summary>
        private readonly ILabelProjectDao labelProjectDao;

        public LabelProjectService(ISessionFactory sessionFactory, ILabelProjectDao labelProjectDao)
            : base(sessionFactory)
        {
            this.labelProjectDao = labelProjectDao;
        }

        #region ILabelProjectService Members

        public LabelProject GetLabelProject(string name)
        {
            // The returned entity outlives the session that loaded it, so callers receive a
            // detached object.
            using (ISession session = this.NewSession())
            {
                return labelProjectDao.GetLabelProject(name, session);
            }
        }        

        public IList<string> GetListOfNames()
        {
            using (ISession session = this.NewSession())
            {
                return labelProjectDao.GetListOfNames(session);
            }
        }

        public void SaveLabelProjectXml(LabelProject project)
        {
            using (ISession session = this.NewSession())
            {
                using (ITransaction trans = session.BeginTransaction())
                {
                    labelProjectDao.SaveLabelProjectXml(project, session);
                    // Commit must come after the DAO call. Leaving the using block without
                    // reaching it, for example on an exception, disposes the transaction without
                    // committing it.
                    trans.Commit();
                }
            }
        }

        public void DeleteLabelProjectXml(string name)
        {
            using (ISession session = this.NewSession())
            {
                using (ITransaction trans = session.BeginTransaction())
                {
                    labelProjectDao.DeleteLabelProjectXml(name, session);
                    trans.Commit();
                }
            }
        }

        public bool ExistProjectName(string name)
        {
            using (ISession session = this.NewSession())
            {
                return labelProjectDao.ExistProjectName(name, session);
            }
        }

        public IList<string> GetListOfProjectsFor(string selectedPageProject)
        {
            using (ISession session = this.NewSession())
            {
                // Sorts in memory with the default string comparer, so matches returned as B, A
                // reach the caller as A, B.
                return labelProjectDao.GetListOfProjectsFor(selectedPageProject, session).OrderBy(pro => pro).ToList();
            }
        }

        #endregion

        public IList<LabelProject> GetAllProjects()
        {
            using (ISession session = this.NewSession())
            {
                return labelProjectDao.GetAllProjects(session);
            }
        }
    }
}
