using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate;

namespace CalteNix.Addax.PlantsManagement.Database
{
    /// <summary>
    /// Interface for PageProject database access.
    /// </summary>
    public interface IPageProjectDao
    {
        /// <summary>
        /// Returns the PageProject with the specified name.
        /// </summary>
        /// <param name="name">Name of the project to get.</param>
        /// <param name="session">NHibernate session from which we must retrieve the page project.</param>
        PageProject GetPageProject(string name, ISession session);
        /// <summary>
        /// Overload of the name lookup that finds a page project by its numeric id instead, using
        /// the same session. Name and id are two separate keys, so callers holding an id need not
        /// resolve a name first. The id is unsigned, like the plant and picture ids elsewhere in
        /// these contracts, so a caller with a signed value must convert it before the call.
        /// </summary>
        PageProject GetPageProject(UInt64 id, ISession session);

        /// <summary>
        /// Return the list of all PageProject
        /// </summary>
        /// <param name="session">NHibernate session from which we must retrieve the names.</param>
        IList<String> GetListOfNames(ISession session);

        /// <summary>
        /// Save the specified PageProject to the XML file.
        /// </summary>
        /// <param name="project">Project to save to an XML file.</param>
        /// <param name="session">NHibernate session.</param>
        void SavePageProject(PageProject project, ISession session);

        /// <summary>
        /// Delete PageProject
        /// </summary>
        /// <param name="name">Name of the PageProject to delete.</param>
        /// <param name="session">NHibernate session.</param>
        void DeletePageProject(String name, ISession session);

        /// <summary>
        /// Indicated if a project exists with this name.
        /// </summary>
        /// <param name="name">Name to look for.</param>
        /// <param name="session">NHibernate session.</param>
        /// <returns>True if this project name already exists, false otherwise.</returns>
        bool ExistProjectName(string name, ISession session);

        /// <summary>
        /// Returns the list of project objects.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        IList<PageProject> GetAllProjects(ISession session);
    }
}
