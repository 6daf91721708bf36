/*
 * Runs page project operations in short NHibernate sessions, one per call, and keeps label
 * projects consistent when a page project is renamed. Label project Xml refers to page projects by
 * name in double quotes. SavePageProject therefore first reads the stored name in its own session,
 * then in a second session saves the page project and rewrites every matching label project inside
 * one transaction. Results are returned after their session is disposed, and GetListOfNames sorts
 * the names first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalteNix.Addax.Database;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.Services;

namespace CalteNix.Addax.PlantsManagement.Printing.Database
{
    public class PageProjectService : ServiceBase, IPageProjectService
    {
        /// <summary>
        /// Both DAOs act on whatever session they are given, which lets SavePageProject change page
        /// and label projects within one transaction.
        /// </summary>
        private IPageProjectDao pageProjectDao;
        private ILabelProjectDao labelProjectDao;

        public PageProjectService(ISessionFactory sessionFactory, IPageProjectDao pageProjectDao, ILabelProjectDao labelProjectDao)
            : base(sessionFactory)
        {
            this.pageProjectDao = pageProjectDao;
            this.labelProjectDao = labelProjectDao;
        }

        #region IProjectService Members

        public PageProject GetPageProject(string name)
        {
            using (ISession session = this.NewSession())
            {
                return pageProjectDao.GetPageProject(name, session);
            }
        }

        public PageProject GetPageProject(ulong id)
        {
            using (ISession session = this.NewSession())
            {
                return pageProjectDao.GetPageProject(id, session);
            }
        }

        public IList<string> GetListOfNames()
        {
            using (ISession session = this.NewSession())
            {
                // The names are sorted in memory after the query, so their order does not depend
                // on the database.
                return pageProjectDao.GetListOfNames(session).OrderBy(pro => pro).ToList();
            }
        }

        public void SavePageProject(PageProject project)
        {
            // updateLabels and oldName are set only when a stored project's name differs from the
            // one being saved. A new project has no label references to rewrite.
            bool updateLabels = false;

            string oldName = "";
            //first find old name project
            using (ISession session = this.NewSession())
            {
                // The stored copy is read in a separate, already disposed session, so the session
                // that updates project below holds no other loaded instance with the same id.
                if (project.Id.HasValue)
                {
                    PageProject oldProject = pageProjectDao.GetPageProject(project.Id.GetValueOrDefault(), session);
                    if (oldProject.Name != project.Name)
                    {
                        updateLabels = true;
                        oldName = oldProject.Name;
                    }
                }
            }

            using (ISession session = this.NewSession())
            {
                using (ITransaction trans = session.BeginTransaction())
                {
                    this.pageProjectDao.SavePageProject(project, session);

                    if (updateLabels)
                    {
                        // Finds label projects whose Xml holds the old name in quotes, using the
                        // same session and transaction as the page save.
                        var list = labelProjectDao.GetListOfProjectsFor(oldName, session);
                        foreach (var label in list)
                        {
                            var labelProj = this.labelProjectDao.GetLabelProject(label, session);
                            // Only quoted occurrences change: renaming Pots to Trays turns "Pots"
                            // into "Trays" but leaves the unquoted word Pots as it is.
                            labelProj.Xml = labelProj.Xml.Replace("\"" + oldName + "\"", "\"" + project.Name + "\"");
                            labelProjectDao.SaveLabelProjectXml(labelProj, session);
                        }
                    }
                    
                    // One commit covers the page save and all label rewrites, so they are kept
                    // together or not at all.
                    trans.Commit();
                }
            }
        }

        public void DeletePageProject(string name)
        {
            using (ISession session = this.NewSession())
            {
                using (ITransaction trans = session.BeginTransaction())
                {
                    pageProjectDao.DeletePageProject(name, session);
                    trans.Commit();
                }
            }
        }

        public bool ExistProjectName(string name)
        {
            using (ISession session = this.NewSession())
            {
                return pageProjectDao.ExistProjectName(name, session);
            }
        }

        #endregion

        public IList<PageProject> GetAllProjects()
        {
            using (ISession session = this.NewSession())
            {
                return pageProjectDao.GetAllProjects(session);
            }
        }
    }
}
