/*
 * Extra work run when a plant is saved during an import, covering both its picture records and its
 * picture files. PerformAction re-saves the plant's pictures as new rows and copies picture files
 * from the backup folder into the program's image folder. For an update it first moves the
 * existing files to temporary paths. Each file step records an undo action and, where needed, a
 * cleanup action. OnRollback replays the undo actions in reverse order, and OnCommit deletes the
 * temporary copies. PerformInit loads the plant's lazy collections and sorts its pictures before
 * the plant is used outside its session.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Tools;
using CalteNix.Addax.PlantsManagement.Plants.Database;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Entities;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.PlantsManagement.Enumerations;
using CalteNix.Addax.PlantsManagement.Plants;
using NHibernate;

using System.Linq;
using log4net;

namespace CalteNix.Addax.PlantsManagement.Backups
{
    class ProductAdditionalAction : AdditionalAction
    {
        PlantPictureDao pictureDao;
         private static readonly ILog Log = LogManager.GetLogger(typeof(ProductAdditionalAction));
        /// <summary>
        /// Undo and cleanup steps accumulate over every PerformAction call on this instance until
        /// OnRollback or OnCommit runs them.
        /// </summary>
        private List<Action> listOfRollbackActions = new List<Action>();
        private List<Action> listOfCommitActions = new List<Action>();



        #region Constructors

        public ProductAdditionalAction()
        {
            pictureDao = new PlantPictureDao();
        }

        #endregion

        #region Methods

        public override void PerformAction(object savedObject, object oldPictures, string pictureFolderPath, ISession session)
        {
            // The check uses the exact runtime type, so any object that is not exactly a Plant,
            // including a subclass, is ignored.
            if(savedObject.GetType() != typeof(Plant)) return;

            Plant savedProduct = savedObject as Plant;
            var pictures = savedProduct.Pictures;
            // The original pictures stay in the local list for the file copying below, while the
            // plant receives an empty list and each picture is saved as a new record linked to it.
            savedProduct.Pictures = new List<PlantPicture>();
            foreach(var pic in pictures)
            {
                var newPic = new PlantPicture();

                newPic.CopyValuesFrom(pic); 
                newPic.Plant = savedProduct; 
                   pictureDao.SavePlantPicture(newPic, session);
            }


            #region Update products tegs

            // Each collection is replaced by a new List holding the same items, so the saved plant
            // no longer holds the collection instances it arrived with.
            savedProduct.PositionList =  new List<PlantPositions>(savedProduct.PositionList);
            savedProduct.SoilTypeList = new List<SoilTypes>(savedProduct.SoilTypeList);
            savedProduct.FlowerTimeList = new List<int>(savedProduct.FlowerTimeList);
            savedProduct.FruitTimeList = new List<int>(savedProduct.FruitTimeList);

            #endregion


            #region Picture operations

            try
            {
                // A folder with no old pictures means an insert, which only copies files in. A
                // folder with old pictures means an update, which backs up the old files first.
                // Without a folder no files are touched, but old picture rows are still deleted
                // below.
                if (pictureFolderPath != null && oldPictures == null)
                {
                    //insert
                    foreach (var plantPicture in pictures)
                    {
                        // Skips any picture whose subfolder or path would resolve outside the
                        // image folder or the backup folder, for example a path climbing out with
                        // "..".
                        if (!IsPicturePathWithinFolders(plantPicture, pictureFolderPath))
                        {
                            Log.Info("[IMPORT] Ścieżka pliku poza katalogiem zdjęć: " + plantPicture.PictureSubfolder + " " + plantPicture.PicturePath);
                            continue;
                        }
                        if(!Directory.Exists(Path.Combine(Constants.PlantImageFilesPath, plantPicture.PictureSubfolder)))
                            Directory.CreateDirectory(Path.Combine(Constants.PlantImageFilesPath, plantPicture.PictureSubfolder));
          
                        // A file is copied only when the source exists and the target does not, so
                        // an existing file is never overwritten. The undo action deletes only
                        // files this call created.
                        if (File.Exists(Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath)) && !(File.Exists(plantPicture.GetFullPicturePath())))
                        {
                            File.Copy(Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath), plantPicture.GetFullPicturePath());
                            
                            var picture = plantPicture;
                            listOfRollbackActions.Add(() => File.Delete(picture.GetFullPicturePath()));
                        }
                        else
                        {
                            if(!File.Exists(Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath)))
                                Log.Info("[IMPORT] Brak pliku" + Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath));
                            if(File.Exists(plantPicture.GetFullPicturePath()))
                                Log.Info("[IMPORT] Plik istnieje co uniemożliwia kopiowanie" + plantPicture.GetFullPicturePath());
                        }
                    }
                }

                if (pictureFolderPath != null && oldPictures != null)
                {
                    //update
                    //backup
                    foreach (var plantPicture in (IList<PlantPicture>)oldPictures)
                    {
                        // A missing old file is reported to the user but does not stop the import.
                        if(!File.Exists(plantPicture.GetFullPicturePath()))
                            InteractionHelper.ShowErrorMessage("Brak pliku: '" + plantPicture.GetFullPicturePath() + " import będzie kontynuowany jednak należy skorygować zdjęcia tej rośliny.");
                        else
                        {
                            // Moving the old file aside frees its name for the new copy. Commit
                            // deletes the temporary file, and rollback moves it back.
                            File.Move(plantPicture.GetFullPicturePath(), plantPicture.GetFullTempPicturePath());

                            listOfCommitActions.Add(() => File.Delete(plantPicture.GetFullTempPicturePath()));

                            var picture = plantPicture;

                            listOfRollbackActions.Add(() => File.Move(picture.GetFullTempPicturePath(), picture.GetFullPicturePath()));
                        }
                    }

                    //copy new
                    foreach (var plantPicture in pictures)
                    {
                        if (!IsPicturePathWithinFolders(plantPicture, pictureFolderPath))
                        {
                            Log.Info("[IMPORT] Ścieżka pliku poza katalogiem zdjęć: " + plantPicture.PictureSubfolder + " " + plantPicture.PicturePath);
                            continue;
                        }
                        if(!Directory.Exists(Path.Combine(Constants.PlantImageFilesPath, plantPicture.PictureSubfolder)))
                            Directory.CreateDirectory(Path.Combine(Constants.PlantImageFilesPath, plantPicture.PictureSubfolder));
                        if (File.Exists(Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath)) && !(File.Exists(plantPicture.GetFullPicturePath())))
                        {
                            File.Copy(Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath), plantPicture.GetFullPicturePath());

                             var picture = plantPicture;
               
                             listOfRollbackActions.Add(() => File.Delete(picture.GetFullPicturePath()));
                        }
                        else
                        {
                            if(!File.Exists(Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath)))
                                Log.Info("[IMPORT] Brak pliku" + Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath));
                            if(File.Exists(plantPicture.GetFullPicturePath()))
                                Log.Info("[IMPORT] Plik istnieje co uniemożliwia kopiowanie" + plantPicture.GetFullPicturePath());
                        }
                    }
                }

                 // remove old from db
                if(oldPictures != null)
                {
                    foreach (var picture in (IList<PlantPicture>)oldPictures)
                    {
                        // A picture with no Id is passed as 0.
                        pictureDao.DeletePlantPicture(picture.Id.GetValueOrDefault(), session);
                    }
                }
            }
            catch (IOException exc)
            {

                // Any I/O failure in the file steps is shown to the user and rethrown, so the
                // caller can abandon the save and run the rollback actions.
                InteractionHelper.ShowErrorMessage("Pliki obecne w katalogu ze zdjęciami: '" + Constants.PlantImageFilesPath + "\n uniemożliwiają poprawne wykonanie operacji. W katalogu tym powinny znajdować się jedynie pliki należące do programu.");
                throw exc;
            }

            #endregion
        }

        public override void PerformInit(object target, object session)
        {
            if (target is Plant)
            { 
                // Loads each lazy collection while its session is still usable, and puts the
                // pictures in PictureNumber order.
                NHibernate.NHibernateUtil.Initialize((target as Plant).Pictures);
                (target as Plant).Pictures = ((target as Plant).Pictures.OrderBy(pic => pic.PictureNumber)).ToList();
                 NHibernate.NHibernateUtil.Initialize((target as Plant).SoilTypeList);
                 NHibernate.NHibernateUtil.Initialize((target as Plant).FlowerTimeList);
                  NHibernate.NHibernateUtil.Initialize((target as Plant).FruitTimeList);
                  NHibernate.NHibernateUtil.Initialize((target as Plant).PositionList);
            }
        }

        private static bool IsPicturePathWithinFolders(PlantPicture plantPicture, string pictureFolderPath)
        {
            return IsWithinFolder(Constants.PlantImageFilesPath, Path.Combine(Constants.PlantImageFilesPath, plantPicture.PictureSubfolder))
                && IsWithinFolder(Constants.PlantImageFilesPath, plantPicture.GetFullPicturePath())
                && IsWithinFolder(pictureFolderPath, Path.Combine(pictureFolderPath, plantPicture.PictureSubfolder, plantPicture.PicturePath));
        }

        /// <summary>
        /// Both sides are made absolute with trailing separators removed, and the check ignores
        /// case. A path counts as inside if it equals the root or starts with the root plus a
        /// separator. For example, with root C:\Img, the path C:\Img2\a.jpg fails, while
        /// C:\Img\a.jpg passes. An empty base folder stands for the current directory.
        /// </summary>
        private static bool IsWithinFolder(string baseFolder, string path)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return full.Equals(root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }

        public override void OnCommit()
        {
            foreach (var action in listOfCommitActions) action.Invoke();
        }

        public override void OnRollback()
        {
            // Undoing in reverse matters. For an updated picture, the new copy was recorded after
            // the old file was moved aside, so the copy is deleted before the old file moves back
            // to its own path.
            foreach (var action in Enumerable.Reverse(listOfRollbackActions))
            {
                action.Invoke();
            }
        }

        #endregion
    }
}
