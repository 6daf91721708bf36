using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Plants;
using CalteNix.Addax.PlantsManagement.Services;
using Microsoft.Expression.Interactivity.Core;
using Microsoft.Win32;

namespace CalteNix.Addax.PlantsManagement.Views.ViewModels
{
    /// <summary>
    /// View model of the photo manager. Pictures of one plant are added, removed and reordered in
    /// memory; Save writes the new files (watermarked, as PNG) into the picture folder, deletes the
    /// removed ones and stores the pictures with their new numbers.
    /// </summary>
    public class PhotoManagerViewModel : EntityViewModel<Plant>
    {
        public const string PicturesProperty = "Pictures";
        public const string SelectedPictureProperty = "SelectedPicture";
        public const string SelectedPictureSourceProperty = "SelectedPictureSource";
        public const string SubfoldersProperty = "Subfolders";
        public const string SelectedSubfolderProperty = "SelectedSubfolder";

        private readonly IPlantPictureService plantPictureService;
        // Source files of the pictures added since the plant was loaded.
        private readonly Dictionary<PlantPicture, string> newPictureFiles = new Dictionary<PlantPicture, string>();
        /// <summary>
        /// Stored pictures removed since the plant was loaded; Save deletes their files and
        /// records.
        /// </summary>
        private readonly List<PlantPicture> removedPictures = new List<PlantPicture>();
        private ObservableCollection<PlantPicture> pictures = new ObservableCollection<PlantPicture>();
        private PlantPicture selectedPicture;
        private IList<string> subfolders;
        private string selectedSubfolder;

        public PhotoManagerViewModel(IPlantPictureService plantPictureService)
        {
            this.plantPictureService = plantPictureService;
        }

        public ObservableCollection<PlantPicture> Pictures
        {
            get { return pictures; }
            set
            {
                pictures = value;
                RaisePropertyChanged(PicturesProperty);
            }
        }

        public PlantPicture SelectedPicture
        {
            get { return selectedPicture; }
            set
            {
                selectedPicture = value;
                RaisePropertyChanged(SelectedPictureProperty);
                // SelectedPictureSource is computed from SelectedPicture, so it is raised too and
                // the view reloads the image.
                RaisePropertyChanged(SelectedPictureSourceProperty);
            }
        }

        /// <summary>
        /// A new picture is shown from its source file, a stored one from the picture folder.
        /// </summary>
        public ImageSource SelectedPictureSource
        {
            get
            {
                if (SelectedPicture == null) return null;
                if (newPictureFiles.ContainsKey(SelectedPicture))
                    return AdditionalTools.BitmapFromUri(new Uri(newPictureFiles[SelectedPicture]));
                // A stored picture whose file is missing shows no image instead of failing.
                return File.Exists(SelectedPicture.GetFullPicturePath()) ? SelectedPicture.GetPictureAsImageSource() : null;
            }
        }

        /// <summary>
        /// The subfolders of the picture folder; added pictures go into the selected one.
        /// </summary>
        public IList<string> Subfolders
        {
            get { return subfolders; }
            set
            {
                subfolders = value;
                RaisePropertyChanged(SubfoldersProperty);
            }
        }

        public string SelectedSubfolder
        {
            get { return selectedSubfolder; }
            set
            {
                selectedSubfolder = value;
                RaisePropertyChanged(SelectedSubfolderProperty);
            }
        }

        public ICommand AddPictureCommand
        {
            get { return new ActionCommand(AddPicture); }
        }

        public ICommand DeletePictureCommand
        {
            get { return new ActionCommand(DeletePicture); }
        }

        public ICommand MoveUpCommand
        {
            get { return new ActionCommand(() => MoveSelected(-1)); }
        }

        public ICommand MoveDownCommand
        {
            get { return new ActionCommand(() => MoveSelected(1)); }
        }

        public override void AfterSetEntityAction()
        {
            // Pending additions and removals of the previous plant are dropped unsaved.
            newPictureFiles.Clear();
            removedPictures.Clear();
            // Listed in number order; Save renumbers from list position, so the stored order is
            // kept until the user moves pictures.
            Pictures = new ObservableCollection<PlantPicture>(CurrentEntity.Pictures.OrderBy(pic => pic.PictureNumber));
            // With no picture folder, the list is empty rather than GetDirectories throwing.
            Subfolders = Directory.Exists(Constants.PlantImageFilesPath)
                ? Directory.GetDirectories(Constants.PlantImageFilesPath).Select(Path.GetFileName).ToList()
                : new List<string>();
            // The first picture's subfolder is the default, else the first folder on disk; with
            // neither it is null and AddPicture refuses.
            SelectedSubfolder = Pictures.Select(pic => pic.PictureSubfolder).FirstOrDefault() ?? Subfolders.FirstOrDefault();
            SelectedPicture = Pictures.FirstOrDefault();
        }

        private void AddPicture()
        {
            if (string.IsNullOrWhiteSpace(SelectedSubfolder))
            {
                InteractionHelper.ShowWarningMessage("Należy wybrać katalog, do którego zostaną dodane zdjęcia.");
                return;
            }
            var dialog = new OpenFileDialog { Multiselect = true, Filter = "Zdjęcia (*.jpg;*.jpeg;*.png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp" };
            if (dialog.ShowDialog() != true) return;

            foreach (var fileName in dialog.FileNames)
            {
                // Max is evaluated on every pass, so files picked together get consecutive
                // numbers, e.g. 3, 4, 5 after a highest of 2.
                var picture = new PlantPicture
                {
                    Plant = CurrentEntity,
                    PictureSubfolder = SelectedSubfolder,
                    // PlantPicture equality is plant and number, so a new picture takes a number no
                    // other picture has.
                    PictureNumber = Pictures.Count == 0 ? 1 : Pictures.Max(pic => pic.PictureNumber) + 1,
                    NewlyCreated = true,
                    Watermarked = true
                };
                newPictureFiles.Add(picture, fileName);
                Pictures.Add(picture);
                SelectedPicture = picture;
            }
        }

        /// <summary>
        /// A new picture has no file yet, so it is only forgotten; a stored one is marked Deleted
        /// and queued for Save.
        /// </summary>
        private void DeletePicture()
        {
            if (SelectedPicture == null) return;
            if (newPictureFiles.ContainsKey(SelectedPicture))
                newPictureFiles.Remove(SelectedPicture);
            else
            {
                SelectedPicture.Deleted = true;
                removedPictures.Add(SelectedPicture);
            }
            Pictures.Remove(SelectedPicture);
            SelectedPicture = Pictures.FirstOrDefault();
        }

        /// <summary>
        /// Step -1 moves up and 1 down; at either end nothing happens. Numbers change only on Save.
        /// </summary>
        private void MoveSelected(int step)
        {
            if (SelectedPicture == null) return;
            int index = Pictures.IndexOf(SelectedPicture);
            int newIndex = index + step;
            if (newIndex < 0 || newIndex >= Pictures.Count) return;
            Pictures.Move(index, newIndex);
        }

        /// <summary>
        /// Removed files are deleted first, so their names are free again when new files are named
        /// below.
        /// </summary>
        public override bool SaveCommandAction()
        {
            foreach (var picture in removedPictures)
            {
                if (File.Exists(picture.GetFullPicturePath()))
                    File.Delete(picture.GetFullPicturePath());
                plantPictureService.DeletePlantPicture(picture.Id.GetValueOrDefault());
            }
            removedPictures.Clear();

            // Source files are looked up before renumbering, while the numbers are still unique.
            var sourceFiles = Pictures.Select(pic => newPictureFiles.ContainsKey(pic) ? newPictureFiles[pic] : null).ToList();
            // Numbers follow list position: after moves, pictures numbered 3, 1, 4 in that order
            // become 1, 2, 3.
            for (int i = 0; i < Pictures.Count; i++)
            {
                var picture = Pictures[i];
                picture.PictureNumber = i + 1;
                // Only pictures added since loading get a file; stored ones keep their file and
                // path, only their number changes.
                if (sourceFiles[i] != null)
                    WriteWatermarkedPicture(picture, sourceFiles[i]);
                plantPictureService.SavePlantPicture(picture);
            }
            newPictureFiles.Clear();

            // The plant's list takes the shown order without the removed pictures.
            CurrentEntity.Pictures = Pictures.ToList();
            return true;
        }

        /// <summary>
        /// The file is named after the plant and its number, e.g. "AcerRedSun2.png"; a taken name
        /// gets the next free number.
        /// </summary>
        private void WriteWatermarkedPicture(PlantPicture picture, string sourceFile)
        {
            var folder = Path.Combine(Constants.PlantImageFilesPath, picture.PictureSubfolder);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            // Starts at the picture's number; if "AcerRedSun2.png" exists, 3 is tried next, and so
            // on.
            int suffix = picture.PictureNumber;
            do
            {
                // Suffix rises after the name is set, so the loop ends with PicturePath on the
                // first free name.
                picture.PicturePath = CurrentEntity.getFileNameFromPlant() + suffix + ".png";
                suffix++;
            } while (File.Exists(picture.GetFullPicturePath()));

            BitmapSource source = ImageHelper.AddWatermark(AdditionalTools.BitmapFromUri(new Uri(sourceFile)));
            using (var stream = new FileStream(picture.GetFullPicturePath(), FileMode.Create))
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(source));
                encoder.Save(stream);
            }
            // Cleared once the file exists, before the picture is saved through the service.
            picture.NewlyCreated = false;
        }
    }
}
