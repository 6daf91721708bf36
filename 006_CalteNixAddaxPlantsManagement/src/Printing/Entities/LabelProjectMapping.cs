/*
 * Maps LabelProject's Name and Xml properties through EntityMap, and returns LABEL_PROJECTS_ID_SEQ
 * from the getSeqName override as this entity's sequence name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using CalteNix.Addax.PlantsManagement.Printing.Controls;
using CalteNix.Addax.PlantsManagement.Printing.Providers;

using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Entities
{
    public class LabelProjectMapping : EntityMap<LabelProject>
    {
        public LabelProjectMapping()
        {
            Map(pr => pr.Name);
            Map(pr => pr.Xml);
        }

        public override string getSeqName()
        {
            return "LABEL_PROJECTS_ID_SEQ";
        }
    }
}
