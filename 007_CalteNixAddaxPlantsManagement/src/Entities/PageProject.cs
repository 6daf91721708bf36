/*
 * Describes a page of labels for printing: margins, page size, a grid of Columns by Rows labels,
 * orientation and two page-type flags, plus the XML text they can be read from. Each numeric and
 * flag setter returns early when the value is unchanged, and otherwise stores it and calls
 * RaisePropertyChanged with the matching constant. Name and Xml notify on every assignment.
 * Assigning Xml is how the object gets filled from text: the setter stores the text, parses it and
 * pushes every value through the ordinary setters, so each changed value notifies before Xml
 * itself does.
 */
using System;
using System.Xml;

using CalteNix.Addax.Entities;
using System.Globalization;

namespace CalteNix.Addax.PlantsManagement.Entities
{
    public class PageProject :Entity
    {
        #region Constants

        /// <summary>
        /// These names are passed to RaisePropertyChanged. ColumnsProperty, RowsProperty,
        /// ContractorsPageProperty and ThermalTransferPageProperty also serve as the attribute and
        /// element names read in the Xml setter.
        /// </summary>
        public const string BottomMarginProperty = "BottomMargin";
        public const string ColumnsProperty = "Columns";
        public const string HorizontalMarginProperty = "HorizontalMargin";
        public const string HorizontalOrientationProperty = "HorizontalOrientation";
        public const string LeftMarginProperty = "LeftMargin";
        public const string NameProperty = "Name";
        public const string PageHeightProperty = "PageHeight";
        public const string PageWidthProperty = "PageWidth";
        public const string RightMarginProperty = "RightMargin";
        public const string RowsProperty = "Rows";
        public const string TopMarginProperty = "TopMargin";
        public const string VerticalMarginProperty = "VerticalMargin";
        public const string XmlProperty = "Xml";
        public const string ContractorsPageProperty = "ContractorsPage";
        public const string ThermalTransferPageProperty = "ThermalTransferPage";
        #endregion

        private bool thermalTransferPage;
        private double bottomMargin;
        private int columns;
        private double horizontalMargin;
        private bool horizontalOrientation;
        private double leftMargin;
        private string name;
        private double pageHeight;
        private double pageWidth;
        private double rightMargin;
        private int rows;
        private double topMargin;
        private double verticalMargin;
        private string xml;

        private bool contractorsPage;

        /// <summary>
        /// The equality check stops repeated assignments, including those made by the Xml setter
        /// with unchanged values, from raising a notification. The comparison is exact, so setting
        /// 10.5 twice is silent.
        /// </summary>
        public virtual double BottomMargin
        {
            get { return bottomMargin; }
            set
            {
                if (value == bottomMargin) return;
                bottomMargin = value;
                RaisePropertyChanged(BottomMarginProperty);
            }
        }

        public virtual int Columns
        {
            get { return columns; }
            set
            {
                if (value == columns) return;
                columns = value;
                RaisePropertyChanged(ColumnsProperty);
            }
        }

        public virtual double HorizontalMargin
        {
            get { return horizontalMargin; }
            set
            {
                if (value == horizontalMargin) return;
                horizontalMargin = value;
                RaisePropertyChanged(HorizontalMarginProperty);
            }
        }

        public virtual bool HorizontalOrientation
        {
            get { return horizontalOrientation; }
            set
            {
                if (value == horizontalOrientation) return;
                horizontalOrientation = value;
                RaisePropertyChanged(HorizontalOrientationProperty);
            }
        }

        public virtual bool ContractorsPage
        {
            get { return contractorsPage; }
            set
            {
                if (value == contractorsPage) return;
                contractorsPage = value;
                RaisePropertyChanged(ContractorsPageProperty);
            }
        }

        public virtual double LeftMargin
        {
            get { return leftMargin; }
            set
            {
                if (value == leftMargin) return;
                leftMargin = value;
                RaisePropertyChanged(LeftMarginProperty);
            }
        }

        /// <summary>
        /// Unlike the numeric and flag properties, Name has no equality check and notifies even
        /// when the value is unchanged.
        /// </summary>
        public virtual string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged(NameProperty);
            }
        }

        public virtual double PageHeight
        {
            get { return pageHeight; }
            set
            {
                if (value == pageHeight) return;
                pageHeight = value;
                RaisePropertyChanged(PageHeightProperty);
            }
        }

        public virtual double PageWidth
        {
            get { return pageWidth; }
            set
            {
                if (value == pageWidth) return;
                pageWidth = value;
                RaisePropertyChanged(PageWidthProperty);
            }
        }

        public virtual double RightMargin
        {
            get { return rightMargin; }
            set
            {
                if (value == rightMargin) return;
                rightMargin = value;
                RaisePropertyChanged(RightMarginProperty);
            }
        }

        public virtual int Rows
        {
            get { return rows; }
            set
            {
                if (value == rows) return;
                rows = value;
                RaisePropertyChanged(RowsProperty);
            }
        }

        public virtual double TopMargin
        {
            get { return topMargin; }
            set
            {
                if (value == topMargin) return;
                topMargin = value;
                RaisePropertyChanged(TopMarginProperty);
            }
        }

        public virtual double VerticalMargin
        {
            get { return verticalMargin; }
            set
            {
                if (value == verticalMargin) return;
                verticalMargin = value;
                RaisePropertyChanged(VerticalMarginProperty);
            }
        }

        public virtual bool ThermalTransferPage
        {
            get { return thermalTransferPage; }
            set
            {
                if (value == thermalTransferPage) return;
                thermalTransferPage = value;
                RaisePropertyChanged(ThermalTransferPageProperty);
            }
        }

        public virtual string Xml
        {
            get{return this.xml;}
            set
            {
                // The raw text is stored before parsing. If parsing throws, Xml already returns
                // the new text, while the derived properties keep whatever values were set before
                // the failure.
                xml = value;

                // Null or empty text skips parsing, so the derived properties keep their previous
                // values and only the Xml notification follows.
                if (!string.IsNullOrEmpty(xml))
                {
                    var document = new XmlDocument();
                    // A null resolver stops XmlDocument from fetching external resources, such as
                    // DTDs referenced by the text.
                    document.XmlResolver = null;
                    document.LoadXml(xml);

                    // The root element must be the very first node; a leading XML declaration or
                    // comment would make this cast throw InvalidCastException.
                    var root = (XmlElement)document.FirstChild;
                    // GetElementsByTagName searches all descendants and the first match is used.
                    // If Margins is absent, the indexer yields null and the next line throws, as
                    // does any missing attribute.
                    var margin = (XmlElement)root.GetElementsByTagName("Margins")[0];

                    // Invariant culture fixes the decimal separator, so Top="10.5" gives 10.5
                    // whatever the machine's culture. Note that the bottom margin is read from the
                    // attribute named Down.
                    TopMargin = double.Parse(margin.Attributes["Top"].Value,CultureInfo.InvariantCulture);
                    BottomMargin = double.Parse(margin.Attributes["Down"].Value, CultureInfo.InvariantCulture);
                    LeftMargin = double.Parse(margin.Attributes["Left"].Value, CultureInfo.InvariantCulture);
                    RightMargin = double.Parse(margin.Attributes["Right"].Value, CultureInfo.InvariantCulture);
                    HorizontalMargin = double.Parse(margin.Attributes["Horizontal"].Value, CultureInfo.InvariantCulture);
                    VerticalMargin = double.Parse(margin.Attributes["Vertical"].Value, CultureInfo.InvariantCulture);

                    // Size supplies PageHeight and PageWidth from its Height and Width attributes,
                    // under the same rules as Margins.
                    var size = (XmlElement)root.GetElementsByTagName("Size")[0];

                    PageHeight = double.Parse(size.Attributes["Height"].Value, CultureInfo.InvariantCulture);
                    PageWidth = double.Parse(size.Attributes["Width"].Value, CultureInfo.InvariantCulture);

                    var number = (XmlElement)root.GetElementsByTagName("NumberOfLabels")[0];

                    // The grid size comes from NumberOfLabels attributes named Columns and Rows,
                    // parsed as integers, so a value like "2.5" throws FormatException.
                    Columns = int.Parse(number.Attributes[ColumnsProperty].Value, CultureInfo.InvariantCulture);
                    Rows = int.Parse(number.Attributes[RowsProperty].Value, CultureInfo.InvariantCulture);
                    // The match is exact and case-sensitive: InnerText "Horizontal" gives true,
                    // while "horizontal" or any other text gives false.
                    HorizontalOrientation = root.GetElementsByTagName("Orientation")[0].InnerText.Equals("Horizontal");

                    // Unlike the earlier elements, ContractorsPage is optional. When it is absent,
                    // the property keeps its previous value rather than being reset to false.
                    XmlNodeList contractorsPage=root.GetElementsByTagName(ContractorsPageProperty);
                    // Only the exact text "True" sets true, so "true" yields false.
                    if (contractorsPage.Count > 0) ContractorsPage = contractorsPage[0].InnerText.Equals("True");

                    // ThermalTransferPage follows the same optional, exact-"True" rule.
                    XmlNodeList termalTransferPage = root.GetElementsByTagName(ThermalTransferPageProperty);
                    if (termalTransferPage.Count > 0) ThermalTransferPage = termalTransferPage[0].InnerText.Equals("True");
                }

                // This is raised last, after every derived property has been set and has notified.
                RaisePropertyChanged(XmlProperty);
            }
        }
    }
}
