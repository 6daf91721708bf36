/*
 * Thin data access for PlantPicture rows over a session supplied by the caller, who owns the
 * transaction; pictures can be listed, saved or updated, and deleted by id.
 */
using System.Collections.Generic;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.PlantsManagement.Entities;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Transform;

namespace CalteNix.Addax.PlantsManagement.Plants.Database
{
    internal class PlantPictureDao : IPlantPictureDao
    {
        private readonly ISessionFactory factory;

        public PlantPictureDao()
        {
            factory = DatabaseFunc.SessionFactory;
        }

        public void DeletePlantPicture(ulong id, ISession session)
        {
            // The picture is loaded by id first because Delete takes an entity, not a key.
            session.Delete(session.Get<PlantPicture>(id));
        }

        public void SavePlantPicture(PlantPicture plantPicture, ISession session)
        {
            session.SaveOrUpdate(plantPicture);
        }

        public IList<PlantPicture> GetPictureList(NHibernate.ISession session)
        {
            return session.QueryOver<PlantPicture>().List();
        }
    }
}
