/*
 * Checks the DES helper both ways: the static Encrypt and Decrypt turn text into Base64 and back,
 * and an instance does the same for whole streams. One test rebuilds the decryption by hand from
 * the owner contractor's NIP, which fixes how the key is derived. Another shows that Decrypt
 * returns a Base64 string unchanged when that key cannot decrypt it.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Helpers;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// The DES encryption of texts and of backup streams, keyed with the owner's NIP.
    /// </summary>
    [TestFixture]
    public class FileStreamEncryptionTests
    {
        [Test]
        public void TextComesBackWithPolishLetters()
        {
            // Each Polish letter takes two bytes in UTF-8, so the round trip also covers
            // multi-byte characters.
            const string text = "Zażółć gęślą jaźń 123";

            var encrypted = FileStreamEncryption.Encrypt(text);

            Assert.That(encrypted, Is.Not.StringContaining("gęślą"));
            Assert.That(FileStreamEncryption.Decrypt(encrypted), Is.EqualTo(text));
        }

        [Test]
        public void BackupStreamComesBackWhole()
        {
            var content = new byte[3000];
            // The fixed seed gives the same 3000 bytes on every run, so a failure can be repeated.
            new System.Random(4).NextBytes(content);
            var encryption = new FileStreamEncryption();

            var encrypted = encryption.EncryptFileStream(new MemoryStream(content));
            // The cast needs DecryptFile to return a MemoryStream at run time; any other stream
            // type ends the test with an InvalidCastException.
            var decrypted = (MemoryStream)encryption.DecryptFile(encrypted);

            Assert.That(decrypted.ToArray(), Is.EqualTo(content));
        }

        [Test]
        public void KeyAndVectorAreTheEndsOfTheOwnersNip()
        {
            var nip = Encoding.UTF8.GetBytes(PersonalData.OwnerContractor.Nip);
            var key = new byte[8];
            var vector = new byte[8];
            // The first eight UTF-8 bytes of the NIP are the key and the last eight are the
            // vector, so the NIP must be at least eight bytes; with exactly eight, key and vector
            // are the same bytes.
            System.Array.Copy(nip, 0, key, 0, 8);
            System.Array.Copy(nip, nip.Length - 8, vector, 0, 8);

            var encrypted = new MemoryStream(System.Convert.FromBase64String(FileStreamEncryption.Encrypt("Faktura")));
            using (var des = new DESCryptoServiceProvider())
            using (var reader = new StreamReader(new CryptoStream(encrypted, des.CreateDecryptor(key, vector), CryptoStreamMode.Read)))
                Assert.That(reader.ReadToEnd(), Is.EqualTo("Faktura"));
        }

        [Test]
        public void TextEncryptedUnderAnotherKeyStaysAsStored()
        {
            var otherKey = Encoding.UTF8.GetBytes("12345678");
            var stored = new MemoryStream();
            using (var des = new DESCryptoServiceProvider())
            using (var writer = new StreamWriter(new CryptoStream(stored, des.CreateEncryptor(otherKey, otherKey), CryptoStreamMode.Write)))
                writer.Write("Thuja occidentalis");
            var storedName = System.Convert.ToBase64String(stored.ToArray());

            // The string is valid Base64, but it was encrypted under a key other than the NIP's,
            // so Decrypt gives back its input as it was stored.
            Assert.That(FileStreamEncryption.Decrypt(storedName), Is.EqualTo(storedName));
        }
    }
}
