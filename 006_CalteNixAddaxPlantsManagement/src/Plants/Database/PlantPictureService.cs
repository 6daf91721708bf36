/*
 * Wraps PlantPictureDao so each public call opens its own session from ServiceBase.NewSession and
 * disposes it before returning. Delete and save run inside a transaction committed right after the
 * DAO call; if the DAO throws, Commit is skipped and disposing the uncommitted transaction rolls
 * it back.
 */
using System.Collections.Generic;
using CalteNix.Addax.Database;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Services;
using NHibernate;
using NHibernate.Linq;

namespace CalteNix.Addax.PlantsManagement.Plants.Database
{
    internal class PlantPictureService : ServiceBase, IPlantPictureService
    {
        private IPlantPictureDao plantPictureDao;

        public PlantPictureService(ISessionFactory sessionFactory, IPlantPictureDao plantPictureDao)
            : base(sessionFactory)
        {
            this.plantPictureDao = plantPictureDao;
        }

        public void DeletePlantPicture(ulong id)
        {
            using (NHibernate.ISession session = NewSession())
            using (NHibernate.ITransaction transaction = session.BeginTransaction())
            {
                plantPictureDao.DeletePlantPicture(id, session);
                transaction.Commit();
            }
        }

        public IList<PlantPicture> GetPictureList()
        {
            using (NHibernate.ISession session = NewSession())
            {
                // The list is returned after its session is disposed, so lazy associations on
                // these pictures cannot be loaded by the caller.
                return plantPictureDao.GetPictureList(session);
            }
        }

        public void SavePlantPicture(PlantPicture picture)
        {
            using (NHibernate.ISession session = NewSession())
            using (NHibernate.ITransaction transaction = session.BeginTransaction())
            {
                plantPictureDao.SavePlantPicture(picture, session);

                transaction.Commit();
            }
        }
    }
}
