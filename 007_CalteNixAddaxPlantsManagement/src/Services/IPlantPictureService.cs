using System;
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;

namespace CalteNix.Addax.PlantsManagement.Services
{
    /// <summary>
    /// Interface describing service functions for Plant Picture.
    /// </summary>
    public interface IPlantPictureService
    {
        /// <summary>
        /// Delete the PlantPicture with the specified id.
        /// </summary>
        /// <param name="id">Id of the PlantPicture to delete.</param>
        void DeletePlantPicture(UInt64 id);

        /// <summary>
        /// Return the list of Plant pictures.
        /// </summary>
        IList<PlantPicture> GetPictureList();

        /// <summary>
        /// Save the specified PlantPicture to the database.
        /// </summary>
        void SavePlantPicture(PlantPicture picture);
    }
}
