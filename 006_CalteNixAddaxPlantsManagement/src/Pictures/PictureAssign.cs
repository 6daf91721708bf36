/*
 * Asks for a tab-separated text file and three picture folders, then reads the file line by line.
 * For each line it finds the plant whose product name equals column 0. It looks up the file names
 * in columns 4 and 5 among the three folders' files, then sets each picture's subfolder label and
 * source path. movePlantPictures then copies the files under new names and saves the plant through
 * PlantDao. A line that cannot be used is written to picfail.txt with a short reason prefix, and a
 * cancelled dialog ends the run before any file is read.
 */
namespace CalteNix.Addax.PlantsManagement.Pictures
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;

    using global::CalteNix.Addax.PlantsManagement.Entities;
    using global::CalteNix.Addax.PlantsManagement.Plants.Database;

    using Microsoft.Win32;

    using MessageBox = System.Windows.MessageBox;
    using OpenFileDialog = Microsoft.Win32.OpenFileDialog;

    /// <summary>
    /// The picture assign.
    /// </summary>
    internal class PictureAssign
    {
        /// <summary>
        /// The perform assign.
        /// </summary>
        /// <param name="plants">
        /// The plants.
        /// </param>
        public void PerformAssign(IList<Plant> plants)
        {
            // Only .txt files are offered. Each line is later split on tab characters.
            var dialog = new OpenFileDialog { Filter = "txt files (*.txt)|*.txt" };

            string pathToTxtFile;
            string pathToMoje;
            string pathToFloramedia;
            string pathToTrawka;

            // ShowDialog returns a nullable bool, so a closed or cancelled dialog (false or null)
            // takes the else branch.
            var dialogResult = dialog.ShowDialog();
            if (dialogResult == true)
            {
                pathToTxtFile = dialog.FileName;
            }
            else
            {
                MessageBox.Show("Konieczne jest wybranie pliku z listą i katalogu z plikami zdjęć.");
                return;
            }

            // The three folder prompts come in a fixed order: own files, then Floramedia, then the
            // grass folder. Each one needs OK to continue.
            MessageBox.Show("Wybierz katalog z naszymi plikami:");
            var folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                pathToMoje = folderBrowserDialog.SelectedPath;
            }
            else
            {
                MessageBox.Show("Konieczne jest wybranie pliku z listą i katalogu z plikami zdjęć.");
                pathToTxtFile = null;
                return;
            }

            MessageBox.Show("Wybierz katalog z plikami floramedii:");
            folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                pathToFloramedia = folderBrowserDialog.SelectedPath;
            }
            else
            {
                MessageBox.Show("Konieczne jest wybranie pliku z listą i katalogu z plikami zdjęć.");
                pathToTxtFile = null;
                return;
            }

            MessageBox.Show("Wybierz katalog z plikami trawki:");
            folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                pathToTrawka = folderBrowserDialog.SelectedPath;
            }
            else
            {
                MessageBox.Show("Konieczne jest wybranie pliku z listą i katalogu z plikami zdjęć.");
                pathToTxtFile = null;
                return;
            }

            // Each folder is read once as an array of full paths and reduced lazily to bare file
            // names. Contains below therefore compares exact, case-sensitive file names without
            // re-reading the disk.
            var mojeList = Directory.GetFiles(pathToMoje).Select(Path.GetFileName);
            var trawkaList = Directory.GetFiles(pathToTrawka).Select(Path.GetFileName);
            var floramediaList = Directory.GetFiles(pathToFloramedia).Select(Path.GetFileName);
            // Created relative to the current working directory. This constructor replaces any
            // earlier picfail.txt.
            var fail = new StreamWriter("picfail.txt");
            var file = new StreamReader(pathToTxtFile);
            string line = file.ReadLine();
            while (line != null)
            {
                string[] fields = line.Split('\t');

                // Columns 4 and 5 are indexed below, so a shorter line is logged with the
                // "kolumny<6" prefix and skipped. No separator is written between the prefix and
                // the line.
                if (fields.Count() < 6)
                {
                    fail.Write("kolumny<6");
                    fail.WriteLine(line);
                    line = file.ReadLine();
                    continue;
                }

                // SingleOrDefault throws if two plants share the same product name. The comparison
                // is exact and case-sensitive.
                Plant currentPlant = plants.SingleOrDefault(pl => pl.ProductName.Equals(fields[0]));

                if (currentPlant == null)
                {
                    fail.Write("brakrosliny");
                    fail.WriteLine(line);
                    line = file.ReadLine();
                    continue;
                }

                // An empty column 5 selects the single-picture case. If column 4 is also empty,
                // the line is skipped without logging.
                if (string.IsNullOrEmpty(fields[5]))
                {
                    if (string.IsNullOrEmpty(fields[4]))
                    {
                        line = file.ReadLine();
                        continue;
                    }

                    // The one file name is written into Pictures[0], so the plant must already
                    // have exactly one picture record.
                    if (currentPlant.Pictures.Count != 1)
                    {
                        fail.Write("Liczba zdjec sie nie zgadza");
                        fail.WriteLine(line);
                        line = file.ReadLine();
                        continue;
                    }

                    // The three checks run in sequence and none of them stops the others. If the
                    // name is in several folders, the last match wins. For example, a file in both
                    // the Floramedia and grass folders ends with subfolder "Kasper" and a path
                    // under pathToTrawka.
                    if (floramediaList.Contains(fields[4]))
                    {
                        currentPlant.Pictures[0].PictureSubfolder = "Floramedia";
                        currentPlant.Pictures[0].PicturePath = Path.Combine(pathToFloramedia, fields[4]);
                    }

                    if (mojeList.Contains(fields[4]))
                    {
                        currentPlant.Pictures[0].PictureSubfolder = "Moje";
                        currentPlant.Pictures[0].PicturePath = Path.Combine(pathToMoje, fields[4]);
                    }

                    if (trawkaList.Contains(fields[4]))
                    {
                        currentPlant.Pictures[0].PictureSubfolder = "Kasper";
                        currentPlant.Pictures[0].PicturePath = Path.Combine(pathToTrawka, fields[4]);
                    }

                    // An earlier subfolder value is not cleared above, so this test sees an
                    // unmatched name only when the picture had no subfolder before.
                    if (string.IsNullOrEmpty(currentPlant.Pictures[0].PictureSubfolder))
                    {
                        fail.Write("nie przyporzadkowalem ");
                        fail.WriteLine(line);
                        line = file.ReadLine();
                        continue;
                    }

                    this.movePlantPictures(currentPlant);
                }
                else
                {
                    // A second file name without a first one is logged with the "dziwne" prefix.
                    if (string.IsNullOrEmpty(fields[4]))
                    {
                        fail.Write("dziwne");
                        fail.WriteLine(line);
                        line = file.ReadLine();
                        continue;
                    }

                    // Column 4 maps to Pictures[0] and column 5 to Pictures[1], so exactly two
                    // picture records are required.
                    if (currentPlant.Pictures.Count != 2)
                    {
                        fail.Write("Liczba zdjec zgadza22");
                        fail.WriteLine(line);
                        line = file.ReadLine();
                        continue;
                    }

                    if (floramediaList.Contains(fields[4]))
                    {
                        currentPlant.Pictures[0].PictureSubfolder = "Floramedia";
                        currentPlant.Pictures[0].PicturePath = Path.Combine(pathToFloramedia, fields[4]);
                    }

                    if (mojeList.Contains(fields[4]))
                    {
                        currentPlant.Pictures[0].PictureSubfolder = "Moje";
                        currentPlant.Pictures[0].PicturePath = Path.Combine(pathToMoje, fields[4]);
                    }

                    if (trawkaList.Contains(fields[4]))
                    {
                        currentPlant.Pictures[0].PictureSubfolder = "Kasper";
                        currentPlant.Pictures[0].PicturePath = Path.Combine(pathToTrawka, fields[4]);
                    }

                    // The second name goes through the same folder precedence as the first: grass
                    // folder, then own files, then Floramedia.
                    if (floramediaList.Contains(fields[5]))
                    {
                        currentPlant.Pictures[1].PictureSubfolder = "Floramedia";
                        currentPlant.Pictures[1].PicturePath = Path.Combine(pathToFloramedia, fields[5]);
                    }

                    if (mojeList.Contains(fields[5]))
                    {
                        currentPlant.Pictures[1].PictureSubfolder = "Moje";
                        currentPlant.Pictures[1].PicturePath = Path.Combine(pathToMoje, fields[5]);
                    }

                    if (trawkaList.Contains(fields[5]))
                    {
                        currentPlant.Pictures[1].PictureSubfolder = "Kasper";
                        currentPlant.Pictures[1].PicturePath = Path.Combine(pathToTrawka, fields[5]);
                    }

                    // If either picture stays unmatched, the line is logged and nothing is copied
                    // or saved for this plant.
                    if (string.IsNullOrEmpty(currentPlant.Pictures[0].PictureSubfolder)
                        || string.IsNullOrEmpty(currentPlant.Pictures[1].PictureSubfolder))
                    {
                        fail.Write("nie przyporzadkowalem ");
                        fail.WriteLine(line);
                        line = file.ReadLine();
                        continue;
                    }

                    this.movePlantPictures(currentPlant);
                }

                // Advances to the next line after a successful assignment. Each early-exit branch
                // above does its own ReadLine before continue.
                line = file.ReadLine();
            }

            file.Close();
            fail.Close();
            // Shown once the whole list file has been processed.
            MessageBox.Show("Koniec linii w pliku");
        }

        /// <summary>
        /// Metoda przenosząca i zapisująca zdjęcia rośliny
        /// </summary>
        /// <param name="plant">
        /// Rośliny, których zdjęcia będą przenoszone
        /// </param>
        private void movePlantPictures(Plant plant)
        {
            // Index appended to each new file name in the order of the picture list, giving 0 for
            // the first picture and 1 for the second.
            short i = 0;
            var plantDao = new PlantDao();
            foreach (PlantPicture pic in plant.Pictures)
            {
                string oldPath = pic.PicturePath;
                string newPic = this.getNewPictureFileName(i, pic, plant);
                // Copies the file from the selected folder into
                // Constants.PlantImageFilesPath\<subfolder> under the current directory. The
                // source file stays where it was, and File.Copy throws if the target name already
                // exists.
                File.Copy(
                    pic.PicturePath, 
                    Path.Combine(
                        Directory.GetCurrentDirectory(), 
                        Constants.PlantImageFilesPath, 
                        pic.PictureSubfolder, 
                        newPic));
                // Only the new bare file name is stored. The folder comes from PictureSubfolder,
                // and the selected source path is no longer kept on the picture.
                pic.PicturePath = newPic;
                i++;
            }

            // Saves the plant once, after all of its pictures have been copied and renamed, with
            // null passed as the session argument.
            plantDao.SavePlant(plant, null);
        }

        /// <summary>
        /// Metoda generująca nazwę pliku zdjęcia na podstawie obiektu zdjęcia i właściciela tego zdjęcia.
        /// </summary>
        /// <param name="i">
        /// The i.
        /// </param>
        /// <param name="pic">
        /// The pic.
        /// </param>
        /// <param name="p">
        /// The p.
        /// </param>
        /// <returns>
        /// The get new picture file name.
        /// </returns>
        private string getNewPictureFileName(short i, PlantPicture pic, Plant p)
        {
            // Joins the plant-derived base name, the index and the source extension (with its dot
            // and original case). For example, a base of "rosa", index 1 and source "a.JPG" give
            // "rosa1.JPG".
            return p.getFileNameFromPlant() + i + Path.GetExtension(pic.PicturePath);
        }
    }
}
