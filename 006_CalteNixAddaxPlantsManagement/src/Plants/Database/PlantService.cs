namespace CalteNix.Addax.PlantsManagement.Plants.Database
{
    using System.Collections.Generic;

    using CalteNix.Addax.Database;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.PlantsManagement.Database;
    using CalteNix.Addax.PlantsManagement.Entities;
    using CalteNix.Addax.PlantsManagement.Services;

    using NHibernate;

    /// <summary>
    /// Serwis roślin
    /// </summary>
    internal class PlantService : ServiceBase, IPlantService
    {
        /// <summary>
        /// Obiekt dostępu do danych
        /// </summary>
        private readonly IPlantDao plantDao;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="sessionFactory">Fabryka sesji NHibernate</param>
        /// <param name="plantDao">Obiekt dostępu do danych roślin</param>
        public PlantService(ISessionFactory sessionFactory, IPlantDao plantDao) 
            : base(sessionFactory)
        {
            this.plantDao = plantDao;
        }

        /// <summary>
        /// Pobiera obiekt rośliny na podstawie jej numeru
        /// </summary>
        /// <param name="id">
        /// Numer rośliny
        /// </param>
        /// <returns>
        /// Wyszukany obiekt rośliny lub null jeśli nie ma rośliny o podanym numerze
        /// </returns>
        public Plant GetPlantById(ulong id)
        {
            // The session is disposed before decryption, so only fields that are already loaded
            // can be read safely afterwards.
            Plant returnData;

            using (ISession session = this.NewSession())
            {
                returnData = this.plantDao.GetPlantById(id, session);
            }

            if (returnData == null)
            {
                return null;
            }

            // Names are stored encrypted, so each one is decrypted here after the session is
            // closed; the entity is not tracked any more, so these changes are never written back.
            returnData.ProductName = FileStreamEncryption.Decrypt(returnData.ProductName);
            returnData.PolishName = FileStreamEncryption.Decrypt(returnData.PolishName);
            return returnData;
        }

        /// <summary>
        /// Zapisuje roślinę
        /// </summary>
        /// <param name="plant">
        /// Dane o zapisywanej roślinie
        /// </param>
        public void SavePlant(Plant plant)
        {
            // The names are encrypted in place on the caller's object before saving, so the stored
            // columns hold ciphertext.
            plant.ProductName = FileStreamEncryption.Encrypt(plant.ProductName);
            plant.PolishName = FileStreamEncryption.Encrypt(plant.PolishName);
            using (ISession session = this.NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    this.plantDao.SavePlant(plant, session);
                    transaction.Commit();
                }
            }

            // The same object goes back to plain text after the commit, so the caller keeps
            // readable names. If the save throws, this step is skipped and the caller's object is
            // left holding ciphertext.
            plant.ProductName = FileStreamEncryption.Decrypt(plant.ProductName);
            plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
        }

        /// <summary>
        /// Pobiera listę roślin
        /// </summary>
        /// <returns>
        /// Lista roślin
        /// </returns>
        public IList<Plant> GetPlantList()
        {
            IList<Plant> returnData;

            using (ISession session = this.NewSession())
            {
                returnData = this.plantDao.GetPlantList(session);
            }

            // Every row is decrypted in place, so the list returned holds plain text names.
            foreach (Plant plant in returnData)
            {
                plant.ProductName = FileStreamEncryption.Decrypt(plant.ProductName);
                plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
            }

            return returnData;
        }

        /// <summary>
        /// metoda do pobrania listy roślin bez żadnej modyfikacji (zaszyfrowana)
        /// </summary>
        /// <returns></returns>
        public IList<Plant> GetRawPlantList()
        {
            // The names come back exactly as stored, still encrypted, so callers must not show
            // them or compare them with plain text.
            using (ISession session = this.NewSession())
            {
                return this.plantDao.GetRawPlantList(session);
            }
        }

        /// <summary>
        /// Sprawdza czy istnieje w bazie podany kod roślinki
        /// </summary>
        /// <param name="code">
        /// Sprawdzany kod rośliny
        /// </param>
        /// <returns>
        /// True jeśli kod istnieje w bazie danych, w przeciwnym wypadku false
        /// </returns>
        public bool CodeExist(string code)
        {
            using (ISession session = this.NewSession())
            {
                return this.plantDao.CodeExist(code, session);
            }
        }

        /// <summary>
        /// Metoda pozwalająca stwierdzić czy dana roślina już istnieje w globalnej bazie danych
        /// </summary>
        /// <param name="latinName">
        /// Sprawdzana nazwa łacińska
        /// </param>
        /// <returns>
        /// True jeżeli nazwa istnieje, np False w przeciwnym wypadku.
        /// </returns>
        public bool LatinNameExist(string latinName)
        {
            using (ISession session = this.NewSession())
            {
                // The stored name is ciphertext, so the search value is encrypted first and
                // compared against it; this only works if encrypting the same text always gives
                // the same result.
                return this.plantDao.LatinNameExist(FileStreamEncryption.Encrypt(latinName), session);
            }
        }

        /// <summary>
        /// Usuwa roślinę o wskazanym numerze
        /// </summary>
        /// <param name="id">
        /// Numer rośliny
        /// </param>
        public void DeletePlant(ulong id)
        {
            // The delete runs in its own transaction, so it is committed on its own, apart from
            // any other change.
            using (ISession session = this.NewSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    this.plantDao.DeletePlant(id, session);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Pobiera objekt rośliny na podstawie numeru rośliny z programu partnerskiego
        /// </summary>
        /// <param name="code">
        /// Numer rośliny z kodu partnerskiego
        /// </param>
        /// <returns>
        /// Wyszukana roślina
        /// </returns>
        public Plant GetPlantByCode(string code)
        {
            Plant returnData;

            using (ISession session = this.NewSession())
            {
                returnData = this.plantDao.GetPlantByCode(code, session);
            }

            // There is no null check here, unlike GetPlantById, so an unknown code makes these
            // lines throw.
            returnData.ProductName = FileStreamEncryption.Decrypt(returnData.ProductName);
            returnData.PolishName = FileStreamEncryption.Decrypt(returnData.PolishName);
            return returnData;
        }
    }
}
