/*
 * Checks that FileStreamEncryption round-trips a string with a non-ASCII character, so decrypting
 * the encrypted text must return the original exactly.
 */
using CalteNix.Addax.Helpers;
using NUnit.Framework;

namespace CalteNix.Addax.Tests.Encryption
{
    [TestFixture]
    public class DesCryptoServicesTest : BaseDatabaseTests
    {
        [Test]
        public void TestEncryptDecryptWorksFine()
        {
            var uncrypted = "testowy stringuś";

            var encryptedString = FileStreamEncryption.Encrypt(uncrypted);

            var decryptedString = FileStreamEncryption.Decrypt(encryptedString);

            Assert.AreEqual(uncrypted, decryptedString);
        }
    }
}
