/*
 * Tests XmlConfiguration, whose state is static, so each test writes a file and calls Init on it
 * before get or set. A value given to set is written to the file and is still there after a fresh
 * Init.
 */
using System;
using System.IO;
using System.Xml;
using CalteNix.Addax;
using NUnit.Framework;

namespace CalteNix.Tests.Core
{
    /// <summary>
    /// Configuration.xml beside the program: the database path, the server address and the local
    /// mode switch are read from the first Properties element; set writes a value back.
    /// </summary>
    [TestFixture]
    public class XmlConfigurationTests
    {
        /// <summary>
        /// Each test gets a fresh temp path, so tests never read each other's file.
        /// </summary>
        private string path;

        [SetUp]
        public void CreateFile()
        {
            // Only the path is built here; each test writes the file itself.
            path = Path.Combine(Path.GetTempPath(), "tests004-" + Guid.NewGuid().ToString("N") + ".xml");
        }

        [TearDown]
        public void DeleteFile()
        {
            // File.Delete does nothing when the file is absent, so a test that fails before
            // writing still tears down.
            File.Delete(path);
        }

        [Test]
        public void ValuesComeFromTheFirstPropertiesElementAndSetWritesThemBack()
        {
            File.WriteAllText(path, "<Configuration><Properties><DatabasePath>C:\\Addax\\ADDAX.FDB</DatabasePath><ServerIp>10.0.0.2</ServerIp></Properties>" +
                "<Properties><StayInLocalMode>1</StayInLocalMode></Properties></Configuration>");

            XmlConfiguration.Init(path);

            Assert.That(XmlConfiguration.get(Constants.DatabasePath), Is.EqualTo("C:\\Addax\\ADDAX.FDB"));
            Assert.That(XmlConfiguration.get(Constants.ServerIp), Is.EqualTo("10.0.0.2"));
            // StayInLocalMode sits in the second Properties element, so get does not find it and
            // returns null.
            Assert.That(XmlConfiguration.get(Constants.StayInLocalMode), Is.Null, "only the first Properties element counts");

            // set returns true; the second Init reads the file again and shows both the new value
            // and the untouched DatabasePath.
            Assert.That(XmlConfiguration.set(Constants.ImagesLocation, "D:\\Obrazy"), Is.True);
            XmlConfiguration.Init(path);
            Assert.That(XmlConfiguration.get(Constants.ImagesLocation), Is.EqualTo("D:\\Obrazy"));
            Assert.That(XmlConfiguration.get(Constants.DatabasePath), Is.EqualTo("C:\\Addax\\ADDAX.FDB"));
        }

        [Test]
        public void DuplicateNamesStopInitAndCommentsAreSkipped()
        {
            File.WriteAllText(path, "<Configuration><Properties><ServerIp>a</ServerIp><ServerIp>b</ServerIp></Properties></Configuration>");
            // Two ServerIp entries in one Properties element make Init throw ArgumentException
            // rather than keep one of them.
            Assert.Throws<ArgumentException>(() => XmlConfiguration.Init(path));

            File.WriteAllText(path, "<Configuration><Properties><!-- serwer --><ServerIp>a</ServerIp></Properties></Configuration>");
            XmlConfiguration.Init(path);
            Assert.That(XmlConfiguration.get(Constants.ServerIp), Is.EqualTo("a"));
        }
    }
}
