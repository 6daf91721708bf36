/*
 * Runs BackupCreator against a throwaway folder under the system temp path. SetUp points the
 * static Constants.BackupFolder and Constants.TempFilesPath there, and TearDown restores their
 * earlier values and deletes the folder. One test checks how dated backup folders are pruned. The
 * other backs up a small fake database named in a configuration file, then decrypts the two
 * written files with FileStreamEncryption and compares them.
 */
using System;
using System.IO;
using System.Text;
using CalteNix.Addax;
using CalteNix.Addax.Backups;
using CalteNix.Addax.Helpers;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// Backups (menu and exit): a backup folder holds the encrypted description and database copy,
    /// and of the automatic backups only the last of each past month is kept.
    /// </summary>
    [TestFixture]
    public class BackupCreatorTests
    {
        /// <summary>
        /// Unique per test, so parallel or repeated runs never share files.
        /// </summary>
        private string root;
        /// <summary>
        /// The previous global paths are kept here, because other tests read the same static
        /// Constants.
        /// </summary>
        private string backupFolder;
        private string tempFolder;

        [SetUp]
        public void CreateFolders()
        {
            root = Path.Combine(Path.GetTempPath(), "backups-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // These are read before being overwritten; otherwise TearDown would have nothing to
            // restore.
            backupFolder = Constants.BackupFolder;
            tempFolder = Constants.TempFilesPath;
            Constants.BackupFolder = Path.Combine(root, "backups");
            Constants.TempFilesPath = Path.Combine(root, "temp");
            Directory.CreateDirectory(Constants.BackupFolder);
            Directory.CreateDirectory(Constants.TempFilesPath);
        }

        [TearDown]
        public void DeleteFolders()
        {
            Constants.BackupFolder = backupFolder;
            Constants.TempFilesPath = tempFolder;
            // A recursive delete also removes the backup and temp subfolders that the test filled.
            Directory.Delete(root, true);
        }

        [Test]
        public void OnlyTheLastBackupOfEachPastMonthIsKept()
        {
            // Two folders are built from the clock, so they always fall in the current month
            // whenever the test runs. The other three are in fixed past months.
            var thisMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            var folders = new[] { "2024-01-05", "2024-01-20", "2024-02-03", thisMonth.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd") };
            foreach (var folder in folders)
                Directory.CreateDirectory(Path.Combine(Constants.BackupFolder, folder));

            // Expected result: in a past month with two folders only the later one survives; a
            // past month with a single folder keeps it; the current month's folders are all kept.
            new BackupCreator().ManageCreatedBackups();

            Assert.That(Directory.Exists(Path.Combine(Constants.BackupFolder, "2024-01-05")), Is.False);
            Assert.That(Directory.Exists(Path.Combine(Constants.BackupFolder, "2024-01-20")), Is.True);
            Assert.That(Directory.Exists(Path.Combine(Constants.BackupFolder, "2024-02-03")), Is.True);
            Assert.That(Directory.Exists(Path.Combine(Constants.BackupFolder, folders[3])), Is.True);
            Assert.That(Directory.Exists(Path.Combine(Constants.BackupFolder, folders[4])), Is.True);
        }

        [Test]
        public void BackupHoldsTheEncryptedDescriptionAndDatabaseCopy()
        {
            // The content holds non-ASCII letters, and the decrypted data is compared byte for
            // byte, so any re-encoding of the copy would show.
            var database = Path.Combine(root, "ADDAX.FDB");
            var content = Encoding.UTF8.GetBytes("baza danych ąę");
            File.WriteAllBytes(database, content);
            var configuration = Path.Combine(root, "Configuration.xml");
            // This minimal configuration holds only DatabasePath. XmlConfiguration.Init loads it,
            // and the backup copies the file it names.
            File.WriteAllText(configuration, "<Configuration><Properties><DatabasePath>" + database + "</DatabasePath></Properties></Configuration>");
            XmlConfiguration.Init(configuration);
            var target = Path.Combine(Constants.BackupFolder, "2024-03-01");

            // The checks below expect a "data" file and a "description.xml" file inside the target
            // folder.
            new BackupCreator().CreateBackup("tempBackup", target, null);

            var encryption = new FileStreamEncryption();
            using (var data = File.OpenRead(Path.Combine(target, "data")))
            using (var decrypted = new MemoryStream())
            {
                // DecryptFile returns a stream. Copying it into memory lets the whole result be
                // compared with the original bytes.
                encryption.DecryptFile(data).CopyTo(decrypted);
                Assert.That(decrypted.ToArray(), Is.EqualTo(content));
            }
            using (var description = File.OpenRead(Path.Combine(target, "description.xml")))
            using (var reader = new StreamReader(encryption.DecryptFile(description)))
            {
                var text = reader.ReadToEnd();
                Assert.That(text, Does.Contain("<Backup>"));
                // This backup's description carries no PlantImagesIncluded entry.
                Assert.That(text, Does.Not.Contain("PlantImagesIncluded"));
            }
            // TempFilesPath points into the test folder, so this checks only what this backup left
            // behind.
            Assert.That(Directory.GetFiles(Constants.TempFilesPath), Is.Empty, "the temporary copy is removed");
        }
    }
}
