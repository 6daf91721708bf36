/*
 * Holds a label's name and XML text as an Entity. Each setter stores the value and calls
 * RaisePropertyChanged with the matching name constant on every assignment, even when the new
 * value equals the old one.
 */
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Entities
{
    public class LabelProject : Entity
    {
        private string xml;
        private string name;

        #region Constants

        public const string NameProperty = "Name";
        public const string XmlProperty = "Xml";

        #endregion

        public virtual string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged(NameProperty);
            }
        }
        public virtual string Xml
        {
            get { return xml; }
            set
            {
                xml = value;
                RaisePropertyChanged(XmlProperty);
            }
        }
    }
}
