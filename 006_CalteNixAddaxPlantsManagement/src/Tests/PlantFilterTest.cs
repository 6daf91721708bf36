/*
 * Tests for plant data. One clears every writable non-bool property of a new PlantFilter through
 * reflection and checks that each reads back null. The other saves a new plant with two pictures
 * in one database session and transaction.
 */
#region

using System;
using System.Reflection;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Plants.Database;
using NUnit.Framework;

#endregion

namespace CalteNix.Addax.PlantsManagement.Tests
{
    [TestFixture]
    public class PlantFilterTest
    {
        [Test]
        public void PlantFilterClearAllProperties()
        {
            var plantFilter = new PlantFilter();
            foreach (PropertyInfo propertyInfo in plantFilter.GetType().GetProperties())
            {
                // Every public property that can be set and can hold null is cleared.
                if (!propertyInfo.CanWrite || propertyInfo.PropertyType == typeof(bool)) continue;
                // Reflection turns null into the default value for a non-bool value type. Such a
                // property would then read back non-null, so the assert below would fail.
                propertyInfo.SetValue(plantFilter, null, null);
            }
            foreach (PropertyInfo propertyInfo in plantFilter.GetType().GetProperties())
            {
                // Afterwards every such property must read back null.
                if (!propertyInfo.CanWrite || propertyInfo.PropertyType == typeof(bool)) continue;
                Assert.IsNull(propertyInfo.GetValue(plantFilter, null));
            }
        }

        [Test]
        public void PlantSaveTest()
        {
            // Unlike the filter test, this test needs the XML configuration loaded and a reachable
            // database.
            XmlConfiguration.Init(Constants.PropertyFilePath);
            var dao = new PlantDao();
            var pdao = new PlantPictureDao();
            using (var session = DatabaseFunc.SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var plant = new Plant{Pictures = new System.Collections.Generic.List<PlantPicture>(), ProductName = "aaaaaaaaa", Code = "kodzik", PolishName = "Aaaaaaaaa", ActiveStatus = (short)OfferActiveTypes.Active};
                // Each picture points back at the plant and is also in its Pictures list, so both
                // sides of the link are set before anything is saved.
                var pic1 = new PlantPicture{Plant = plant};
                plant.Pictures.Add(pic1);
                var pic2 = new PlantPicture { Plant = plant };
                plant.Pictures.Add(pic2);
                // The pictures are saved before the plant, all in the same session, and the commit
                // below writes them together.
                pdao.SavePlantPicture(pic1,session);
                pdao.SavePlantPicture(pic2,session);
                dao.SavePlant(plant,session);
                transaction.Commit();
            }
            Console.WriteLine("poszło");
        }
    }
}
