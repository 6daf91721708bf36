using System;
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;

namespace CalteNix.Addax.PlantsManagement.Services
{
    /// <summary>
    /// Interface describing service functions for LabelProject.
    /// </summary>
    public interface ILabelProjectService
    {
        /// <summary>
        /// Returns the LabelProject with the specified name.
        /// </summary>
        /// <param name="name">Name of the project to get.</param>
        LabelProject GetLabelProject(string name);

        /// <summary>
        /// Return the list of all LabelProject
        /// </summary>
        IList<String> GetListOfNames();

        /// <summary>
        /// Save the specified LabelProject to the XML file.
        /// </summary>
        /// <param name="project">Project to save to an XML file.</param>
        void SaveLabelProjectXml(LabelProject project);

        /// <summary>
        /// Delete LabelProject
        /// </summary>
        /// <param name="name">Name of the LabelProject to delete.</param>
        void DeleteLabelProjectXml(String name);

        /// <summary>
        /// Indicated if a project exists with this name.
        /// </summary>
        /// <param name="name">Name to look for.</param>
        /// <returns>True if this project name already exists, false otherwise.</returns>
        bool ExistProjectName(string name);

        /// <summary>
        /// Returns the list of projects for the specified page project.
        /// </summary>
        /// <param name="selectedPageProject">Page project name.</param>
        IList<string> GetListOfProjectsFor(string selectedPageProject);

        /// <summary>
        /// Returns the list of project objects.
        /// </summary>
        IList<LabelProject> GetAllProjects();
    }
}
