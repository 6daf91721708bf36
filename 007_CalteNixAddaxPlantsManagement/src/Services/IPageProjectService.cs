using System;
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;

namespace CalteNix.Addax.PlantsManagement.Services
{
    /// <summary>
    /// Interface describing service functions for PageProject.
    /// </summary>
    public interface IPageProjectService
    {
        /// <summary>
        /// Returns the PageProject with the specified name.
        /// </summary>
        /// <param name="name">Name of the project to get.</param>
        PageProject GetPageProject(string name);
        /// <summary>
        /// Service counterpart of the id-based DAO lookup, with no session parameter. It sits
        /// beside the name overload, so a page project can be fetched by either key, and the id is
        /// unsigned like the other ids here.
        /// </summary>
        PageProject GetPageProject(UInt64 id);

        /// <summary>
        /// Return the list of all PageProject
        /// </summary>
        IList<String> GetListOfNames();

        /// <summary>
        /// Save the specified PageProject to the XML file.
        /// </summary>
        /// <param name="project">Project to save to an XML file.</param>
        void SavePageProject(PageProject project);

        /// <summary>
        /// Delete PageProject
        /// </summary>
        /// <param name="name">Name of the PageProject to delete.</param>
        void DeletePageProject(String name);

        /// <summary>
        /// Indicated if a project exists with this name.
        /// </summary>
        /// <param name="name">Name to look for.</param>
        /// <returns>True if this project name already exists, false otherwise.</returns>
        bool ExistProjectName(string name);

        /// <summary>
        /// Returns the list of project objects.
        /// </summary>
        IList<PageProject> GetAllProjects();
    }
}
