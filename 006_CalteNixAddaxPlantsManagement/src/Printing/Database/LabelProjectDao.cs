/*
 * Runs the NHibernate queries and writes for stored label projects, each a record with a name and
 * an Xml text, on a session the caller passes in. The calling service opens that session and any
 * transaction, so nothing here commits. Lookups go by exact name, and one query finds label
 * projects whose Xml mentions a page project name in double quotes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using NHibernate;

using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Database;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.Entities;
using NHibernate.Criterion;


namespace CalteNix.Addax.PlantsManagement.Printing.Database
{
    class LabelProjectDao : ILabelProjectDao
    {
        #region ILabelProjectDao Members

        /// <summary>
        /// Returns the project whose Name equals name, or null when none matches.
        /// </summary>
        public LabelProject GetLabelProject(string name, ISession session)
        {
            return session.QueryOver<LabelProject>()
                .Where(pr => pr.Name == name).SingleOrDefault();
        }


        public IList<string> GetListOfNames(ISession session)
        {
            return session.QueryOver<LabelProject>().Select(
                pr => pr.Name
                ).List<string>();
        }

        public void SaveLabelProjectXml(LabelProject project, ISession session)
        {
            // A project that already has an Id is written back with Update; a null Id means a new
            // record inserted through Save.
            if (project.Id.HasValue)
                session.Update(project);
            else
                session.Save(project);
        }

        public void DeleteLabelProjectXml(string name, ISession session)
        {
            LabelProject project = session.QueryOver<LabelProject>()
                .Where(pr => pr.Name == name).SingleOrDefault();

            // An unknown name is ignored rather than treated as an error.
            if (project!=null)
                session.Delete(project);
        }

        public bool ExistProjectName(string name, ISession session)
        {
            LabelProject project = session.QueryOver<LabelProject>()
                .Where(pr => pr.Name == name).SingleOrDefault();
            return project != null;
        }

        public IList<string> GetListOfProjectsFor(string selectedPageProject, ISession session)
        {
            // The pattern wraps the name in double quotes between % wildcards. For the name A4 it
            // is %"A4"%, which matches Xml containing "A4" with its quotes but not "A4 wide".
            return session.QueryOver<LabelProject>()
                .Where(Restrictions.On<LabelProject>(x => x.Xml).IsLike("%\"" + selectedPageProject + "\"%"))
                .Select(proj => proj.Name)
                .List<string>();
        }

        #endregion

        public IList<LabelProject> GetAllProjects(ISession session)
        {
            return session.QueryOver<LabelProject>().List<LabelProject>();
        }
    }
}
