/*
 * Copies the rest of input into output in 8192-byte chunks until Read returns 0; neither stream is
 * rewound or closed.
 */
using System.IO;

namespace CalteNix.Addax.Helpers
{
    public class StreamHelper
    {
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8192];
            int bytesRead;
            while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, bytesRead);
            }
        }
    }
}
