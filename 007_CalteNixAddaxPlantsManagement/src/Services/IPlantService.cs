using System;
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;

namespace CalteNix.Addax.PlantsManagement.Services
{
    /// <summary>
    /// Interface describing service functions for Plant.
    /// </summary>
    public interface IPlantService
    {
        /// <summary>
        /// Returns the plant by the id id.
        /// </summary>
        /// <param name="id">Id of the plant to get.</param>
        Plant GetPlantById(UInt64 id);

        /// <summary>
        /// Save the specified plant in the database.
        /// </summary>
        /// <param name="plant">Plant to save.</param>
        void SavePlant(Plant plant);

        /// <summary>
        /// Returns the list of plants.
        /// </summary>
        IList<Plant> GetPlantList();

        /// <summary>
        /// Returns the list of raw plants (not any html formating on the tooltips)
        /// </summary>
        IList<Plant> GetRawPlantList();

        /// <summary>
        /// Indicates if a plant with this code exists.
        /// </summary>
        /// <param name="code">Code to look for.</param>
        bool CodeExist(string code);

        /// <summary>
        /// Indicates if a plant with this latinName exists.
        /// </summary>
        /// <param name="latinName">latinName to look for.</param>
        bool LatinNameExist(string latinName);

        /// <summary>
        /// Delete a plant
        /// </summary>
        /// <param name="id">Id of the plant to delete</param>
        void DeletePlant(UInt64 id);

        /// <summary>
        /// Returns the plant by code
        /// </summary>
        /// <param name="code">Code of the plant</param>
        Plant GetPlantByCode(string code);
    }
}
