/*
 * Builds the short XML description stored with a backup: a Backup element holding the creation
 * time, a fixed version string and, only when WithImages is set, a PlantImagesIncluded element
 * written as True.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace CalteNix.Addax.Backups
{ 
	class BackupDescription
	{
        public string CreateDescription()
        {
            using (var stream = new MemoryStream())
            {
                using (var xml = this.CreateXmlUtf8Writer(stream))
                {
                    xml.WriteStartElement("Backup");

                    xml.WriteElementString("CreationTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                    xml.WriteElementString("Version", "1.0.0");
                    if (WithImages)
                        xml.WriteElementString("PlantImagesIncluded", true.ToString());
                    xml.WriteEndElement();
                }
                // The writer is disposed, and so flushed, before the buffer is read. The encoding
                // writes no byte order mark, so the returned string has no leading BOM character.
                return XmlEncoding.GetString(stream.ToArray());
            } 
        }

        protected XmlWriter CreateXmlUtf8Writer(Stream outputStream)
        {
            return XmlWriter.Create(outputStream,
                                    new XmlWriterSettings
                                    {
                                        Encoding = XmlEncoding,
                                        Indent = true,
                                        IndentChars = "\t",
                                    });
        }

        public bool WithImages { get; set; }
        protected readonly Encoding XmlEncoding = new UTF8Encoding(false);
	}
}
