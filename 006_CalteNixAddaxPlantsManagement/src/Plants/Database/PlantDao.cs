/*
 * Reads and writes Plant rows through an NHibernate session that the caller opens and commits; no
 * method here begins or commits a transaction. Single-plant and list reads clean each plant's
 * flower time, fruit time, position, soil type and picture lists with removeRedundantObjects, so
 * those lists are read while the session is still open. Deleting keeps the row: ActiveStatus
 * becomes -1 and Code is emptied, which keeps the plant out of GetPlantList but not out of
 * GetRawPlantList or LatinNameExist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Enumerations;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Transform;
using Exceptions = NHibernate.Exceptions;

namespace CalteNix.Addax.PlantsManagement.Plants.Database
{
    internal class PlantDao : IPlantDao
    {
        private readonly NHibernate.ISessionFactory factory;

        public PlantDao()
        {
            factory = DatabaseFunc.SessionFactory;
        }

        public Plant GetPlantById(ulong id, NHibernate.ISession session)
        {
            // The lists are bags, which NHibernate cannot fetch eagerly together; they load when
            // removeRedundantObjects reads them, while the session is open.
            var plant = session.QueryOver<Plant>().Where(pl => pl.Id == id)
                .TransformUsing((IResultTransformer)Transformers.DistinctRootEntity)
                .SingleOrDefault<Plant>();

            // SingleOrDefault returns null when no plant has this id, and that null is returned
            // as is.
            if (plant == null) return null;
            // Sorting before the Distinct calls keeps the sorted picture order, because Distinct
            // keeps the first occurrence of each item in its original position.
            plant.SortPictures();
            removeRedundantObjects(plant);
            return plant;
        }

        public void SavePlant(Plant plant, NHibernate.ISession session)
        {
            // Both checks run before the session is touched, so a plant with type ShowAll or shape
            // None is never saved or updated.
            if (plant.PlantType == PlantTypes.ShowAll)
                throw new System.ArgumentException(PlantsStrings.WrongPlantTypeExceptionMessage);

            if (plant.Shape == PlantShapes.None)
                throw new System.ArgumentException(PlantsStrings.WrongPlantShapeExceptionMessage);

            // SaveOrUpdate inserts or updates depending on whether NHibernate sees the plant as
            // new; the SQL is sent when the session flushes, for instance on the caller's commit.
            session.SaveOrUpdate(plant);
        }

        public IList<Plant> GetPlantList(NHibernate.ISession session)
        {
            // Keyed by Id, so a plant that the query returns more than once is cleaned and kept
            // only once, the first copy winning.
            Dictionary<ulong, Plant> result = new Dictionary<ulong, Plant>();

            IList<Plant> resultTransformed =
                session.QueryOver<Plant>()
                    .Where(pl => pl.ActiveStatus > 0)
                    .TransformUsing((IResultTransformer)Transformers.DistinctRootEntity)
                    .List<Plant>();

            foreach (var plant in resultTransformed)
            {
                // A plant whose Id is null is keyed as 0.
                if (!result.ContainsKey(plant.Id.GetValueOrDefault()))
                {
                    removeRedundantObjects(plant);
                    result.Add(plant.Id.GetValueOrDefault(), plant);
                }
            }

            IList<Plant> output = result.Values.ToList();
            return output;
        }

        public bool CodeExist(string code, NHibernate.ISession session)
        {
            // Gives true when one plant has this code; two or more plants with the same code make
            // SingleOrDefault throw instead of returning.
            return session.QueryOver<Plant>().Where(pl => pl.Code == code).SingleOrDefault<Plant>() != null;
        }

        public bool LatinNameExist(string latinName, NHibernate.ISession session)
        {
            // ProductName is compared with no ActiveStatus filter, so plants deleted by
            // DeletePlant still count.
            return session.QueryOver<Plant>().Where(pl => pl.ProductName == latinName).SingleOrDefault<Plant>() != null;
        }

        public void DeletePlant(ulong id, NHibernate.ISession session)
        {
            Plant plant = session.Get<Plant>(id);
            // -1 keeps the row in the database but takes it out of GetPlantList, which keeps only
            // ActiveStatus above zero.
            plant.ActiveStatus = -1;
            // Emptying Code means CodeExist no longer finds the old code on this plant.
            plant.Code = "";
            session.SaveOrUpdate(plant);
        }

        public Plant GetPlantByCode(string code, NHibernate.ISession session)
        {
            // The lists load when removeRedundantObjects reads them, as in GetPlantById.
            var plantList = session.QueryOver<Plant>().Where(pl => pl.Code == code)
                .SingleOrDefault();

            removeRedundantObjects(plantList);
            plantList.SortPictures();
            return plantList;
        }

        public IList<Plant> GetRawPlantList(NHibernate.ISession session)
        {
            // Returns every plant, deleted ones included, with no distinct transform, list cleanup
            // or picture sorting.
            return session.QueryOver<Plant>().List();
        }

        /// <summary>
        /// Each Distinct uses the element type's own equality and keeps first occurrences in order;
        /// reading the lists here is what loads them, and each property is then replaced by a new
        /// List rather than the collection NHibernate loaded.
        /// </summary>
        private void removeRedundantObjects(Plant plant)
        {
            plant.FlowerTimeList = plant.FlowerTimeList.Distinct().ToList();
            plant.FruitTimeList = plant.FruitTimeList.Distinct().ToList();
            plant.PositionList = plant.PositionList.Distinct().ToList();
            plant.SoilTypeList = plant.SoilTypeList.Distinct().ToList();
            plant.Pictures = plant.Pictures.Distinct().ToList();
        }
    }
}
