using System;
using System.Collections.Generic;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate;

namespace CalteNix.Addax.PlantsManagement.Database
{
    /// <summary>
    /// Interface for Plant database access.
    /// </summary>
    public interface IPlantDao
    {
        /// <summary>
        /// Returns the plant by the id id.
        /// </summary>
        /// <param name="id">Id of the plant to get.</param>
        /// <param name="session">NHibernate session.</param>
        Plant GetPlantById(UInt64 id, ISession session);

        /// <summary>
        /// Save the specified plant in the database.
        /// </summary>
        /// <param name="plant">Plant to save.</param>
        /// <param name="session">NHibernate session.</param>
        void SavePlant(Plant plant, ISession session);

        /// <summary>
        /// Returns the list of plants.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        IList<Plant> GetPlantList(ISession session);

        /// <summary>
        /// Indicates if a plant with this code exists.
        /// </summary>
        /// <param name="code">Code to look for.</param>
        /// <param name="session">NHibernate session.</param>
        bool CodeExist(string code, ISession session);

        /// <summary>
        /// Indicates if a plant with this latinName exists.
        /// </summary>
        /// <param name="latinName">latinName to look for.</param>
        /// <param name="session">NHibernate session.</param>
        bool LatinNameExist(string latinName, ISession session);

        /// <summary>
        /// Delete a plant
        /// </summary>
        /// <param name="id">Id of the plant to delete</param>
        /// <param name="session">NHibernate session.</param>
        void DeletePlant(UInt64 id, ISession session);

        /// <summary>
        /// Returns the plant by code
        /// </summary>
        /// <param name="code">Code of the plant</param>
        /// <param name="session">NHibernate session.</param>
        Plant GetPlantByCode(string code, ISession session);

        /// <summary>
        /// Returns the list of raw plants (not any html formating on the tooltips)
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        IList<Plant> GetRawPlantList(ISession session);
    }
}
