using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using CalteNix.Addax.Additional;
using User = CalteNix.Addax.Entities.User;

namespace CalteNix.Addax.Helpers
{
    /// <summary>
    /// Klasa szyfrujaca i deszyfrujaca strumienie
    /// </summary>
    public class FileStreamEncryption
    {            
        /// <summary>
        /// DES needs exactly 8 bytes each of key and IV. The key is the first 8 UTF-8 bytes of Nip
        /// and the IV is the last 8, so Nip must be at least 8 bytes long. For a 10-byte value,
        /// bytes 0-7 and 2-9 are used, which overlap. Both are computed once, so data encrypted
        /// under a different Nip will not decrypt.
        /// </summary>
        public static byte[] SKey = Encoding.UTF8.GetBytes(PersonalData.OwnerContractor.Nip).SubArray(0, 8);
        public static byte[] VKey = Encoding.UTF8.GetBytes(PersonalData.OwnerContractor.Nip).SubArray( Encoding.UTF8.GetBytes(PersonalData.OwnerContractor.Nip).Length - 8, 8);

        /// <summary>
        /// Metoda szyfrująca ciąg znaków
        /// </summary>
        /// <param name="originalString">Ciąg znaków do zaszyfrowania</param>
        /// <returns>Zaszyfrowany ciąg znaków</returns>
        public static string Encrypt(string originalString)
        {
            // Empty input is rejected as well as null, both with ArgumentNullException.
            if (String.IsNullOrEmpty(originalString))
            {
                throw new ArgumentNullException("The string which needs to be encrypted can not be null.");
            }
            var cryptoProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                cryptoProvider.CreateEncryptor(SKey, VKey), CryptoStreamMode.Write);
            StreamWriter writer = new StreamWriter(cryptoStream);
            writer.Write(originalString);
            writer.Flush();
            // FlushFinalBlock writes the padded last block. Output length is always a multiple of
            // 8: five ASCII characters give 8 bytes, which is 12 Base64 characters.
            cryptoStream.FlushFinalBlock();
            writer.Flush();
            // GetBuffer returns the whole internal buffer, so only the first Length bytes are
            // encoded.
            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        }

        /// <summary>
        /// Metoda szyfrująca strumień
        /// </summary>
        /// <param name="sourceStream">Strumień do zaszyfrowania</param>
        /// <returns>Zwraca zaszyfrowany strumień</returns>
        public Stream EncryptFileStream(Stream sourceStream)
        {            
            DES des = new DESCryptoServiceProvider();
            // use the same pre-shared key Key and IV for symmetric encryption
            des.Key = SKey;
            des.IV = VKey;
            // create an encryptor to perform the stream transform
            ICryptoTransform encryptor = des.CreateEncryptor();
            // create the streams used for encryption
            MemoryStream destinationStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(destinationStream, encryptor, CryptoStreamMode.Write);
            // prepare the encryption stream
            byte[] buffer = new byte[1024];
            long position = 0;
            long length = sourceStream.Length;
            // Reads exactly Length bytes, counting from zero whatever the stream's current
            // position, so the source must report its Length.
            while (position < length)
            {
                int bytesRead = sourceStream.Read(buffer, 0, 1024);
                cryptoStream.Write(buffer, 0, bytesRead);
                position += bytesRead;
            }            
            cryptoStream.Flush();
            // Writes the padded final block. The crypto stream is left undisposed so that
            // destinationStream stays open for the caller.
            cryptoStream.FlushFinalBlock();
            cryptoStream.Flush();
            destinationStream.Seek(0, SeekOrigin.Begin);
            return destinationStream;
        }

        /// <summary>
        /// Metoda deszyfrująca ciąg znaków
        /// </summary>
        /// <param name="cryptedString">Ciąg znaków do deszyfracji</param>
        /// <returns>Odszyfrowany ciąg znaków</returns>

        public static string Decrypt(string cryptedString)
        {
            if (String.IsNullOrEmpty(cryptedString))
            {
                throw new ArgumentNullException("The string which needs to be decrypted can not be null.");
            }
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            // Text that is not Base64 throws FormatException here, outside the try block.
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                cryptoProvider.CreateDecryptor(SKey, VKey), CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(cryptoStream);
            try
            {
                return reader.ReadToEnd();
            }
            catch (CryptographicException)
            {
                // Encrypted under another key: the text stays as stored
                return cryptedString;
            }
        }
        

        /// <summary>
        /// Metoda deszyfrująca strumień
        /// </summary>
        /// <param name="sourceStream">Strumień do deszyfracji</param>
        /// <returns>Zwraca odszyfrowany strumień</returns>
        public Stream DecryptFile(Stream sourceStream)
        {
            //set up the DES encryption class
            DES des = new DESCryptoServiceProvider();
            // use the same pre-shared key Key and IV
            des.Key = SKey;
            des.IV = VKey;
            // create a memory stream to hold the output
            MemoryStream destinationStream = new MemoryStream();
            // create the DES decryptor to perform the stream transform
            ICryptoTransform decryptor = des.CreateDecryptor();
            // dreate the crypto stream to perform the stream transform
            using (CryptoStream cryptoStream = new CryptoStream(sourceStream, decryptor, CryptoStreamMode.Read))
            {
                // read out the decrypted data and store into the output stream
                byte[] buffer = new byte[1024];
                // A wrong key shows up as a CryptographicException on the last block, which is not
                // caught here. Disposing the CryptoStream also closes sourceStream.
                int bytesRead = cryptoStream.Read(buffer, 0, 1024);
                while (bytesRead > 0)
                {
                    destinationStream.Write(buffer, 0, bytesRead);
                    bytesRead = cryptoStream.Read(buffer, 0, 1024);
                }
            }

            // The result is rewound to position 0, ready to be read.
            destinationStream.Seek(0, SeekOrigin.Begin);
            return destinationStream;
        }

    }
}
