/*
 * Writes an encrypted backup into a folder and thins out older backup folders. CreateBackup
 * encrypts a generated description XML into description.xml and a temporary copy of the database
 * into a file named data, then can copy the plant image folder, reporting progress to an optional
 * BackgroundWorker. ManageCreatedBackups groups the folders in Constants.BackupFolder by the month
 * parsed from their names and keeps one folder for each past month.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Effects;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Properties;

namespace CalteNix.Addax.Backups
{
	public class BackupCreator
	{
        /// <summary>
        /// tempDatabaseFile is a file name under Constants.TempFilesPath. One FileStreamEncryption
        /// instance encrypts both outputs, and the backup folder is created before the first write,
        /// so it need not exist yet.
        /// </summary>
        public  void CreateBackup(string tempDatabaseFile, string backupFolderPath, BackgroundWorker backgroundWorker, bool includePictures = false)
        {
            var backupDescription = new BackupDescription { WithImages = includePictures };
            var descriptionXml = backupDescription.CreateDescription();

            var encryption = new FileStreamEncryption();
            using (Stream streamedData = descriptionXml.ToStream())
            {
                using (Stream encryptedStream = encryption.EncryptFileStream(streamedData))
                {
                    Directory.CreateDirectory(backupFolderPath);
                    using (Stream file = File.OpenWrite(Path.Combine(backupFolderPath, "description.xml")))
                    {
                        StreamHelper.CopyStream(encryptedStream, file);
                    }
                }
            }
           
                // File.Copy does not overwrite, so a leftover temporary copy is removed first. The
                // database is encrypted from this copy, which is deleted again after the data file
                // is written.
                if (File.Exists(Path.Combine(Constants.TempFilesPath, tempDatabaseFile)))
                    File.Delete(Path.Combine(Constants.TempFilesPath, tempDatabaseFile));
                File.Copy(XmlConfiguration.get(Constants.DatabasePath), Path.Combine(Constants.TempFilesPath, tempDatabaseFile));
                using (FileStream dataStreamN = File.OpenRead(Path.Combine(Constants.TempFilesPath, tempDatabaseFile)))
                {
                    using (var encryptedData = encryption.EncryptFileStream(dataStreamN))
                    {
                        using (Stream file = File.OpenWrite(Path.Combine(backupFolderPath, "data")))
                        {
                            StreamHelper.CopyStream(encryptedData, file);
                        }
                    }
                }
            // 10 is the progress after the database step, and the image copy continues from there.
            // Without a worker, no progress is reported.
            if(backgroundWorker!=null)
                backgroundWorker.ReportProgress(10);
            //Delete the database back up file.
            if (File.Exists(Path.Combine(Constants.TempFilesPath, tempDatabaseFile)))
                File.Delete(Path.Combine(Constants.TempFilesPath, tempDatabaseFile));
            if (includePictures)
            {
                Directory.CreateDirectory(Path.Combine(backupFolderPath, Constants.BackupImageFolderName));
                CopyDirectoryContent(Constants.PlantImageFilesPath, Path.Combine(backupFolderPath, "Images" + Path.DirectorySeparatorChar), backgroundWorker);
            }
		}

        public  void ManageCreatedBackups()
        {
            var backupsInfoOrdered = (from folder in  Directory.EnumerateDirectories(Constants.BackupFolder) orderby folder select folder).ToList();
            var buckets = new Dictionary<DateTime, List<string>>();

            foreach (var backupInfo in backupsInfoOrdered)
            {
                // Each folder name must parse with DateTime.Parse, which throws otherwise. Going
                // back Day - 1 days gives day 1 of the same month, so a name parsed as the 17th
                // becomes the 1st, and the parsed time of day is kept.
                var backDate = DateTime.Parse(Path.GetFileName(backupInfo));
                var hashKey = backDate.AddDays(-(backDate.Day - 1));
                if (!buckets.ContainsKey(hashKey))
                    buckets.Add(hashKey, new List<string>());
                buckets[hashKey].Add(backupInfo);
            }

            var currMonthFirstDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

            // The bucket equal to midnight on the first of the current month is skipped. In any
            // other bucket with two or more folders, every folder except the greatest path by
            // string comparison is deleted recursively.
            foreach (var key in (from date in buckets.Keys where date != currMonthFirstDate select date).ToList())
            {
                if (buckets[key].Count <= 1) continue;
                foreach (var backup in buckets[key])
                { 
                    if (backup!= buckets[key].Max() && Directory.Exists(backup))
                        Directory.Delete(backup, true);
                }
            }           
        }

        /// <summary>
        /// Target paths are built by replacing the sourcePath text in each path. Subdirectories are
        /// created first because File.Copy needs the target folder, and File.Copy throws if a
        /// target file already exists.
        /// </summary>
        private void CopyDirectoryContent(string sourcePath, string destinationPath, BackgroundWorker backgroundWorker)
        {
            //Create the Directory to save in
            foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dirPath.Replace(sourcePath, destinationPath));

            //Copy the Files 
            var filePaths = Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories);

            var length = 0;
            foreach (string filePath in filePaths)
            {
                File.Copy(filePath, filePath.Replace(sourcePath, destinationPath));
                length += 1;
                // Progress is 10 + round(10 + 90 × copied / total), so the first of two files
                // reports 10 + round(55) = 65.
                if(backgroundWorker!=null)
                    backgroundWorker.ReportProgress(10 + (int)Math.Round(10.0 + 90.0 * ((double)length / (double)filePaths.Count())));
            }
        }
	}
}
