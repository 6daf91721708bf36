/*
 * Holds active plants as an ObservableCollection, loaded once from IPlantService in ProductName
 * order, and keeps it ordered as new plants arrive through InsertIntoItems. SubscribeForUpdates,
 * from EntityList, is called only after Items is set. Insertions go through the WPF dispatcher, so
 * the collection is changed on the UI thread and the caller waits until it is done.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.PlantsManagement.Database;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants.Database;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.PlantsManagement.Views;

namespace CalteNix.Addax.PlantsManagement.Plants
{
    public class PlantList : EntityList<Plant>
    {
        #region Constructors and Destructors

        public PlantList(IPlantService plantService, Func<PhotoManager> createPhotoManager)
        {
            Items =
                new ObservableCollection<Plant>(
                    plantService.GetPlantList().OrderBy(pl => pl.ProductName).ToList());

            SubscribeForUpdates();
        }
        #endregion

        private void DodajOdmianeDoNazyPolskiej(IPlantService plantService)
        {
            foreach (var plant in Items)
            {
                // Only names with two or more apostrophes pass: for Acer 'Red', IndexOf is 5 and
                // LastIndexOf 9, so Substring(5, 5) yields 'Red' with both quotes, which is
                // appended to PolishName after a space and saved.
                if (plant.ProductName.IndexOf('\'') < plant.ProductName.LastIndexOf('\''))
                {
                    plant.PolishName += " " + plant.ProductName.Substring(plant.ProductName.IndexOf('\''),
                        (plant.ProductName.LastIndexOf('\'') - plant.ProductName.IndexOf('\'')) + 1);

                    plantService.SavePlant(plant);
                }
            }
        }

        private void ConsolidatePlantsPictures(Func<PhotoManager> createPhotoManager, IPlantService plantService)
        {
            PlantPictureDao plantPictureDao = new PlantPictureDao();
        }

        public override void InsertIntoItems(Plant newItem, bool wholeList)
        {
            // -1 means no later name was found, so the plant goes at the end.
            int howManyIndex = -1;
            string itemName = newItem.ProductName.ToLower();
            for (int i = 0; i < Items.Count; i++)
            {
                Plant nextItem = Items[i];
                // Names equal to or before the new one are skipped, so it lands after equal names;
                // a new Larix among abies and pinus stops at pinus and is inserted at index 1.
                if (String.Compare(nextItem.ProductName.ToLower(),
                                   itemName, StringComparison.Ordinal) <= 0) continue;
                howManyIndex = i;
                break;
            }

            if (howManyIndex == -1)
                Application.Current.Dispatcher.Invoke(new Action(() => Items.Add(newItem)));
            else
                Application.Current.Dispatcher.Invoke(new Action(() => Items.Insert(howManyIndex, newItem)));
        }
    }
}
