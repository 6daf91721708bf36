/*
 * Describes a printable content item for the printing module: it exposes its display control,
 * options control, offer and contractor data, and selection state. It also offers a preparation
 * step before printing and an XML description of itself.
 */
using System.ComponentModel;
using CalteNix.Addax.Entities;
using System.Windows.Controls;
using System.Windows;
using System.Xml;



namespace CalteNix.Addax.PlantsManagement.Printing.Providers
{
    public interface IContentProvider : INotifyPropertyChanged
    {
        ContentControl Content { get; }
        OfferItem Data { get; set; }
        Contractor ContractorData { get; set; }
        string Name { get;  }
        string DisplayAs { get;  }
        Control OptionsControl { get; }
        bool IsSelected { get; set; }
        void PrepareForPrinting();
        XmlElement GetXmlDescription(XmlDocument doc);
    }
}
