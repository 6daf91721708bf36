/*
 * Describes a label page layout: a name, six margins, page height and width, a grid of label rows
 * and columns, an orientation flag and two page-type flags. It is built either from values or from
 * an XmlDocument, and CreateXmlDescription writes the same element layout that the XML constructor
 * reads, so the two form a round trip. Numbers are written and parsed with the invariant culture,
 * so the stored text does not depend on the machine's regional settings. The name is neither read
 * from nor written to the XML and must be supplied by the caller each time. All setters are
 * private, so a layout cannot change after construction.
 */
using System;
using System.Linq;
using System.Xml;

using System.Windows;

using System.Globalization;

namespace CalteNix.Addax.PlantsManagement.Printing
{
    /// <summary>
    /// Class to storae a page project information
    /// </summary>
    public class PageProjectVisual
    {

        public string Name
        {
            get;
            private set;
        }

        public double TopMargin
        {
            get;
            private set;
        }
        public double DownMargin
        {
            get;
            private set;
        }

        public double LeftMargin
        {
            get;
            private set;
        }

        public double RightMargin
        {
            get;
            private set;
        }

        public double HorizontalMargin
        {
            get;
            private set;
        }


        public double VerticalMargin
        {
            get;
            private set;
        }


        public double Height
        {
            get;
            private set;
        }


        public double Width
        {
            get;
            private set;
        }


        public int Rows
        {
            get;
            private set;
        }


        public int Cols
        {
            get;
            private set;
        }


        public bool Horizontal
        {
            get;
            private set;
        }
        public bool ContractorsPage
        {
            get;
            private set;
        }

        public bool ThermalTransferPage
        {
            get;
            private set;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public PageProjectVisual(String name,
            double marginTop,
            double marginDown,
            double marginLeft,
            double marginRight,
            double marginHor,
            double marginVert,
            double height,
            double width,
            int rows,
            int cols,
            bool horizontal,
            bool contractorsPage,
            bool thermalTransfer)
        {
            // Arguments are copied one to one with no validation, so negative margins or zero rows
            // and columns are kept as given.
            this.Name = name;
            this.TopMargin = marginTop;
            this.DownMargin = marginDown;
            this.LeftMargin = marginLeft;
            this.RightMargin = marginRight;
            this.HorizontalMargin = marginHor;
            this.VerticalMargin = marginVert;
            this.Height = height;
            this.Width = width;
            this.Rows = rows;
            this.Cols = cols;
            this.Horizontal = horizontal;
            this.ContractorsPage = contractorsPage;
            this.ThermalTransferPage = thermalTransfer;
        }


        /// <summary>
        /// Constructor to create a page design using a XML Document
        /// </summary>
        public PageProjectVisual(XmlDocument doc, String name)
        {

            // The name comes only from the argument, because CreateXmlDescription does not store
            // it in the XML.
            this.Name = name;
            // The page design element must be the document's first child; an XML declaration or
            // comment placed before it makes this cast throw InvalidCastException.
            XmlElement pageDesignElement = (XmlElement)doc.FirstChild;
            // Save margins
            XmlElement marginsEle = (XmlElement)pageDesignElement.GetElementsByTagName("Margins")[0];

            // A missing Margins element or attribute yields null and throws
            // NullReferenceException, and text that is not a number throws FormatException.
            // GetElementsByTagName searches all descendants and only the first match is used.
            TopMargin = double.Parse(marginsEle.Attributes["Top"].Value, CultureInfo.InvariantCulture);
            DownMargin = double.Parse(marginsEle.Attributes["Down"].Value, CultureInfo.InvariantCulture);
            LeftMargin = double.Parse(marginsEle.Attributes["Left"].Value, CultureInfo.InvariantCulture);
            RightMargin = double.Parse(marginsEle.Attributes["Right"].Value, CultureInfo.InvariantCulture);
            HorizontalMargin = double.Parse(marginsEle.Attributes["Horizontal"].Value, CultureInfo.InvariantCulture);
            VerticalMargin = double.Parse(marginsEle.Attributes["Vertical"].Value, CultureInfo.InvariantCulture);

            // Save size
            XmlElement sizeEle = (XmlElement)pageDesignElement.GetElementsByTagName("Size")[0];
            Height = double.Parse(sizeEle.Attributes["Height"].Value, CultureInfo.InvariantCulture);
            Width = double.Parse(sizeEle.Attributes["Width"].Value, CultureInfo.InvariantCulture);

            // Save columns and rows
            XmlElement rowColEle = (XmlElement)pageDesignElement.GetElementsByTagName("NumberOfLabels")[0];
            // Columns and Rows are attributes of NumberOfLabels, matching what
            // CreateXmlDescription writes; attribute order in the XML does not matter. Orientation
            // is required, and any text other than exactly "Horizontal" gives a vertical page.
            Cols = int.Parse(rowColEle.Attributes["Columns"].Value, CultureInfo.InvariantCulture);
            Rows = int.Parse(rowColEle.Attributes["Rows"].Value, CultureInfo.InvariantCulture);

            // Save the orientation
            if (pageDesignElement.GetElementsByTagName("Orientation")[0].InnerText.Equals("Horizontal"))
                Horizontal = true;
            else
                Horizontal = false;

            // Both page-type elements are optional here: when absent the flag keeps its default of
            // false, so XML without them still loads.
            var contractorsPageNodes = pageDesignElement.GetElementsByTagName("ContractorsPage");
            // The comparison is case-sensitive and exact, so only "True" sets the flag; this
            // matches the text CreateXmlDescription writes.
            if (contractorsPageNodes.Count > 0)
                ContractorsPage = contractorsPageNodes[0].InnerText.Equals("True");
            var thermalTransferPageNodes = pageDesignElement.GetElementsByTagName("ThermalTransferPage");
            if (thermalTransferPageNodes.Count > 0)
                ThermalTransferPage = thermalTransferPageNodes[0].InnerText.Equals("True");
        }
        /// <summary>
        /// Create an xml element with description of page project visual
        /// </summary>
        public XmlElement CreateXmlDescription()
        {
            // The element is created in a new, private document and is not appended to it. A
            // caller that needs it inside another document must import it first, because appending
            // a node owned by a different document throws ArgumentException.
            XmlDocument doc = new XmlDocument();
            XmlElement pageDesignElement = doc.CreateElement("PageDesign");


            // Save Margins
            XmlElement marginsEle = doc.CreateElement("Margins");
            // A single attribute variable is reused; each CreateAttribute call returns a new node,
            // so reassigning it after Append leaves the earlier attributes in place.
            XmlAttribute att = doc.CreateAttribute("Top");
            // With the invariant culture, a margin of 12.5 is written as "12.5" whatever the
            // current locale, which is the form the XML constructor parses.
            att.Value = TopMargin.ToString(CultureInfo.InvariantCulture);
            marginsEle.Attributes.Append(att);
            att = doc.CreateAttribute("Down");
            att.Value = DownMargin.ToString(CultureInfo.InvariantCulture);
            marginsEle.Attributes.Append(att);
            att = doc.CreateAttribute("Left");
            att.Value = LeftMargin.ToString(CultureInfo.InvariantCulture);
            marginsEle.Attributes.Append(att);
            att = doc.CreateAttribute("Right");
            att.Value = RightMargin.ToString(CultureInfo.InvariantCulture);
            marginsEle.Attributes.Append(att);
            att = doc.CreateAttribute("Horizontal");
            att.Value = HorizontalMargin.ToString(CultureInfo.InvariantCulture);
            marginsEle.Attributes.Append(att);
            att = doc.CreateAttribute("Vertical");
            att.Value = VerticalMargin.ToString(CultureInfo.InvariantCulture);
            marginsEle.Attributes.Append(att);
            pageDesignElement.AppendChild(marginsEle);

            // Save Size
            XmlElement sizeEle = doc.CreateElement("Size");
            att = doc.CreateAttribute("Height");
            att.Value = Height.ToString(CultureInfo.InvariantCulture);
            sizeEle.Attributes.Append(att);
            att = doc.CreateAttribute("Width");
            att.Value = Width.ToString(CultureInfo.InvariantCulture);
            sizeEle.Attributes.Append(att);
            pageDesignElement.AppendChild(sizeEle);

            // Save number of rows and columns
            XmlElement rowColEle = doc.CreateElement("NumberOfLabels");
            att = doc.CreateAttribute("Columns");
            att.Value = Cols.ToString(CultureInfo.InvariantCulture);
            rowColEle.Attributes.Append(att);
            att = doc.CreateAttribute("Rows");
            att.Value = Rows.ToString(CultureInfo.InvariantCulture);
            rowColEle.Attributes.Append(att);
            pageDesignElement.AppendChild(rowColEle);

            // Save orientation
            XmlElement orieEle = doc.CreateElement("Orientation");
            // The orientation is written as "Horizontal" or "Vertical", but the reader only tests
            // for "Horizontal".
            if (Horizontal)
                orieEle.InnerText = "Horizontal";
            else
                orieEle.InnerText = "Vertical";
            pageDesignElement.AppendChild(orieEle);

            // Save contractors page
            XmlElement contractorsPageEle = doc.CreateElement("ContractorsPage");
            // Both flags are always written, even when false, so XML produced here always contains
            // ContractorsPage and ThermalTransferPage.
            if (ContractorsPage)
                contractorsPageEle.InnerText = "True";
            else
                contractorsPageEle.InnerText = "False";
            pageDesignElement.AppendChild(contractorsPageEle);

            var thermalTransferPageEle = doc.CreateElement("ThermalTransferPage");
            if (ThermalTransferPage)
                thermalTransferPageEle.InnerText = "True";
            else
                thermalTransferPageEle.InnerText = "False";
            pageDesignElement.AppendChild(thermalTransferPageEle);
            // The returned element carries no name, so the caller must store the name separately
            // to rebuild the layout.
            return pageDesignElement;
        }
    }
}
