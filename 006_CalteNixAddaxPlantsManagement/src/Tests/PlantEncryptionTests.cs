/*
 * Two ignored tests that re-save every plant in the database through IPlantService.
 * EncryptDecryptPlants first decrypts each plant's product and Polish names with one key pair. It
 * then switches FileStreamEncryption's static keys to ones derived from the owner's Nip, and only
 * after that saves each plant. The other test just re-saves the raw list.
 */
#region

using System.Text;
using Autofac;
using static CalteNix.Addax.Additional.PersonalData;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Tests;
using NUnit.Framework;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Services;

#endregion

namespace CalteNix.Addax.PlantsManagement.Tests
{
    public class PlantEncryptionTests : BaseDatabaseTests
    {
        [Test]
        [Ignore("Przeszyfrowuje nazwy wszystkich roślin w bazie danych")]
        public void EncryptDecryptPlants()
        {
            var plantService = Scope.Resolve<IPlantService>();
            var plantRawList = plantService.GetRawPlantList();
            // SKey takes the first 8 bytes of the UTF-8 key text and VKey the last 8. For a
            // 20-byte text, VKey covers bytes 12 to 19.
            FileStreamEncryption.SKey = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER").SubArray( 0, 8 );
            FileStreamEncryption.VKey = Encoding.UTF8.GetBytes("KEY_PLACEHOLDER").SubArray( Encoding.UTF8.GetBytes("KEY_PLACEHOLDER").Length - 8, 8 );
            foreach (Plant plant in plantRawList)
            {
                plant.ProductName = FileStreamEncryption.Decrypt(plant.ProductName);
                plant.PolishName = FileStreamEncryption.Decrypt(plant.PolishName);
            }
            // The keys are static, so every name must be decrypted before they are swapped here.
            // They also stay set after the test ends.
            FileStreamEncryption.SKey = Encoding.UTF8.GetBytes(OwnerContractor.Nip).SubArray(0, 8);
            FileStreamEncryption.VKey = Encoding.UTF8.GetBytes(OwnerContractor.Nip).SubArray(Encoding.UTF8.GetBytes(OwnerContractor.Nip).Length - 8, 8);
            foreach (Plant plant in plantRawList)
            {
                plantService.SavePlant(plant);
            }
        }

        [Test]
        [Ignore("Zapisuje ponownie wszystkie rośliny w bazie danych")]
        public void TestEncryptAllPlantsFromNotEncrypted()
        {
            var plantService = Scope.Resolve<IPlantService>();
            var plantRawList = plantService.GetRawPlantList();
            
            foreach (Plant plant in plantRawList)
            {
                plantService.SavePlant(plant);
            }
        }
        
    }
}
