using System;
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate;

namespace CalteNix.Addax.PlantsManagement.Database
{
    /// <summary>
    /// Interface for PlantPicture database access.
    /// </summary>
    public interface IPlantPictureDao
    {
        /// <summary>
        /// Delete the PlantPicture with the specified id.
        /// </summary>
        /// <param name="id">Id of the PlantPicture to delete.</param>
        /// <param name="session">NHibernate session.</param>
        void DeletePlantPicture(UInt64 id, ISession session);

        /// <summary>
        /// Save the specified PlantPicture to the database.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        void SavePlantPicture(PlantPicture plantPicture, ISession session);

        /// <summary>
        /// Return the list of Plant pictures.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        IList<PlantPicture> GetPictureList(ISession session);
    }
}
