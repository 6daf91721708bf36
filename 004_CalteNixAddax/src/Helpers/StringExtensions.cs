/*
 * Turns a string into a readable stream and cuts strings to a maximum length.
 */
using System;
using System.IO;
using System.Linq;

namespace CalteNix.Addax.Helpers
{
    public static class StringExtensions
    {
        public static Stream ToStream(this string value)
        {
            MemoryStream stream = new MemoryStream();
            // The writer is left undisposed, since disposing it would close the stream; rewinding
            // to 0 lets callers read from the start.
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(value);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        public static string TruncateString(this string str, int maxLength)
        {
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }
    }
}
