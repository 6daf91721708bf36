using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate;

namespace CalteNix.Addax.PlantsManagement.Database
{
    /// <summary>
    /// Interface for LabelProject database access.
    /// </summary>
    public interface ILabelProjectDao
    {
        /// <summary>
        /// Returns the LabelProject with the specified name.
        /// </summary>
        /// <param name="name">Name of the project to get.</param>
        /// <param name="session">NHibernate session from which we must retrieve the label project.</param>
        LabelProject GetLabelProject(string name, ISession session);

        /// <summary>
        /// Return the list of all LabelProject
        /// </summary>
        /// <param name="session">NHibernate session from which we must retrieve the names.</param>
        IList<String> GetListOfNames(ISession session);

        /// <summary>
        /// Save the specified LabelProject to the XML file.
        /// </summary>
        /// <param name="project">Project to save to an XML file.</param>
        /// <param name="session">NHibernate session.</param>
        void SaveLabelProjectXml(LabelProject project, ISession session);

        /// <summary>
        /// Delete LabelProject
        /// </summary>
        /// <param name="name">Name of the LabelProject to delete.</param>
        /// <param name="session">NHibernate session.</param>
        void DeleteLabelProjectXml(String name, ISession session);

        /// <summary>
        /// Indicated if a project exists with this name.
        /// </summary>
        /// <param name="name">Name to look for.</param>
        /// <param name="session">NHibernate session.</param>
        /// <returns>True if this project name already exists, false otherwise.</returns>
        bool ExistProjectName(string name, ISession session);

        /// <summary>
        /// Returns the list of projects for the specified page project.
        /// </summary>
        /// <param name="selectedPageProject">Page project name.</param>
        /// <param name="session">NHibernate session.</param>
        IList<string> GetListOfProjectsFor(string selectedPageProject, ISession session);

         /// <summary>
        /// Returns the list of project objects.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        IList<LabelProject> GetAllProjects(ISession session);
    }
}
