/*
 * Key-value settings backed by an XML file. Init loads the file and copies the child elements of
 * its first Properties element into a dictionary, and get reads only that dictionary. set updates
 * both the document and the dictionary and saves the file. Until Init succeeds, get returns null
 * and set returns false.
 */
using System.Collections.Generic;
using System.Xml;

namespace CalteNix.Addax
{
    public static class XmlConfiguration
    {
        private static string configurationPath;
        private static Dictionary<string, string> parameters = null;
        private static XmlDocument doc = null;

        public static void Init( string filePath )
        {
            configurationPath = filePath;
            doc = new XmlDocument();
            // A null resolver keeps the loader from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load( filePath );
            var propertiesElement = ((XmlElement)doc.GetElementsByTagName( "Properties" )[0]);
            parameters = new Dictionary<string, string>();
            // Children of the first Properties element become parameters. A duplicate name makes
            // Add throw, so Init aborts; comments and other non-element nodes are skipped.
            foreach( XmlNode node in propertiesElement.ChildNodes )
            {
                XmlElement el = node as XmlElement;
                if( el == null )
                    continue;
                parameters.Add( el.Name, el.InnerText );
            }
        }

        public static string get( string paramName )
        {
            if( parameters != null )
            {
                string value;
                if( parameters.TryGetValue( paramName, out value ) )
                    return value;
                else return null;
            }
            else return null;
        }

        public static bool set( string paramName, string paramValue )
        {
            if( parameters != null )
            {
                XmlElement propertiesElement = ((XmlElement)doc.GetElementsByTagName( "Properties" )[0]);
                // GetElementsByTagName searches all descendants, not only direct children, and the
                // first match is updated.
                var nodes = propertiesElement.GetElementsByTagName( paramName );
                // istnieje parametr
                if( nodes.Count > 0 )
                {
                    nodes[0].InnerText = paramValue;
                }
                // trzeba stworzyć nowy parametr
                else
                {
                    XmlElement newElement = doc.CreateElement( paramName );
                    newElement.InnerText = paramValue;
                    propertiesElement.AppendChild( newElement );
                }
                // The whole document is written back on every call; the dictionary is updated only
                // after the save, and its indexer adds or replaces, so no duplicate-key error
                // arises here.
                doc.Save( configurationPath );
                parameters[paramName] = paramValue;
                return true;
            }
            else return false;
        }
    }
}
