/*
 * Mirrors the label project DAO for page projects: exact-name lookup, lookup by numeric id, name
 * listing, existence check, insert-or-update and delete by name. Every method runs on a session
 * owned by the caller, and none starts or commits a transaction.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Database;
using CalteNix.Addax.PlantsManagement.Database;

namespace CalteNix.Addax.PlantsManagement.Printing.Database
{
    public class PageProjectDao : IPageProjectDao
    {
        #region IPageProjectDao Members

        public PageProject GetPageProject(string name, ISession session)
        {
            return session.QueryOver<PageProject>()
                .Where(pr => pr.Name == name).SingleOrDefault();
        }

        public IList<string> GetListOfNames(ISession session)
        {
            return session.QueryOver<PageProject>().Select(
                pr => pr.Name
                ).List<string>();
        }

        public void SavePageProject(PageProject project, ISession session)
        {
            // A set Id marks a stored project, so Update writes it back; a null Id means a new
            // record through Save.
            if (project.Id.HasValue)
            {
                session.Update(project);
            }
            else
                session.Save(project);
        }

        public void DeletePageProject(string name, ISession session)
        {
            PageProject project = session.QueryOver<PageProject>()
                .Where(pr => pr.Name == name).SingleOrDefault();

            // Deleting an unknown name does nothing.
            if (project!=null)
                session.Delete(project);
        }

        public bool ExistProjectName(string name, ISession session)
        {
            PageProject project = session.QueryOver<PageProject>()
                .Where(pr => pr.Name == name).SingleOrDefault();
            return project != null;
        }

        public IList<PageProject> GetAllProjects(ISession session)
        {
            return session.QueryOver<PageProject>().List<PageProject>();
        }

        #endregion

        #region IPageProjectDao Members


        /// <summary>
        /// Looks up by primary key instead of by name. PageProjectService uses it to read the
        /// stored name before a save.
        /// </summary>
        public PageProject GetPageProject(ulong id, ISession session)
        {
            return session.QueryOver<PageProject>()
                .Where(pr => pr.Id == id).SingleOrDefault();
        }

        #endregion
    }
}
