/*
 * Renders a MigraDoc document to PDF bytes and pulls its text back out, so tests can check printed
 * wording. Read first merges the ToUnicode ranges of every font into one glyph-to-character map.
 * It then decodes, through that map, each hex string shown with Tj on every page. Because the map
 * is shared, a glyph id that appears in two fonts keeps only the last mapping read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Advanced;
using PdfSharpCore.Pdf.IO;
using MigraDocument = MigraDocCore.DocumentObjectModel.Document;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// Renders a MigraDoc document as the print generators do (Unicode fonts) and reads the text
    /// back from the saved PDF: the glyph ids of the content streams go through the fonts'
    /// ToUnicode maps.
    /// </summary>
    internal static class PdfText
    {
        public static byte[] Render(MigraDocument document)
        {
            var renderer = new PdfDocumentRenderer(true) { Document = document };
            renderer.RenderDocument();
            // Set before Save, which writes the streams, so the content streams are saved without
            // compression.
            renderer.PdfDocument.Options.NoCompression = true;
            using (var stream = new MemoryStream())
            {
                // The false keeps the MemoryStream open so ToArray can still read it.
                renderer.PdfDocument.Save(stream, false);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The text of every page, words joined by single spaces.
        /// </summary>
        public static string Read(byte[] pdf)
        {
            var text = new StringBuilder();
            using (var stream = new MemoryStream(pdf))
            {
                var document = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
                var glyphs = new Dictionary<int, char>();
                foreach (var obj in document.Internals.GetAllObjects().OfType<PdfDictionary>())
                {
                    var toUnicode = obj.Elements.GetDictionary("/ToUnicode");
                    if (toUnicode != null && toUnicode.Stream != null)
                        ReadToUnicode(Encoding.ASCII.GetString(toUnicode.Stream.UnfilteredValue), glyphs);
                }
                foreach (PdfPage page in document.Pages)
                {
                    // Each entry of Contents is cast to a PdfReference, and the streams of a page
                    // are joined before matching.
                    var content = page.Contents.Elements.Select(item => ((PdfReference)item).Value).OfType<PdfDictionary>()
                        .Select(dict => Encoding.ASCII.GetString(dict.Stream.UnfilteredValue));
                    // Only hex strings followed by Tj are read, four hex digits per glyph id; text
                    // shown any other way is not extracted.
                    foreach (Match shown in Regex.Matches(string.Join("\n", content), @"<([0-9A-Fa-f]+)>\s*Tj"))
                    {
                        var hex = shown.Groups[1].Value;
                        for (int i = 0; i + 4 <= hex.Length; i += 4)
                        {
                            char c;
                            // A glyph id found in no map becomes '?', so the expected text no
                            // longer matches instead of losing a character silently.
                            text.Append(glyphs.TryGetValue(int.Parse(hex.Substring(i, 4), NumberStyles.HexNumber), out c) ? c : '?');
                        }
                        text.Append(' ');
                    }
                }
            }
            // MigraDoc draws the part after a hyphen on its own.
            return Regex.Replace(Regex.Replace(text.ToString(), @"\s+", " "), @"(\S-) ", "$1");
        }

        private static void ReadToUnicode(string cmap, IDictionary<int, char> glyphs)
        {
            foreach (Match range in Regex.Matches(cmap, @"<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>"))
            {
                int first = int.Parse(range.Groups[1].Value, NumberStyles.HexNumber);
                int last = int.Parse(range.Groups[2].Value, NumberStyles.HexNumber);
                int unicode = int.Parse(range.Groups[3].Value, NumberStyles.HexNumber);
                // Consecutive glyphs map onto consecutive code points: <0003><0005><0041> gives 3
                // to 'A', 4 to 'B' and 5 to 'C'.
                for (int glyph = first; glyph <= last; glyph++)
                    glyphs[glyph] = (char)(unicode + glyph - first);
            }
        }
    }
}
