/*
 * Maps PageProject's Name and Xml through EntityMap, and returns PAGE_PROJECTS_ID_SEQ from
 * getSeqName as this entity's sequence name.
 */
using System.Windows;
using System.Xml;
using CalteNix.Addax.PlantsManagement.Printing.Controls;

using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing.Entities
{
    public class PageProjectMapping : EntityMap<PageProject>
    {
        public PageProjectMapping()
        {
            Map(pr => pr.Name);
            Map(pr => pr.Xml);
        }

        public override string getSeqName()
        {
            return "PAGE_PROJECTS_ID_SEQ";
        }
    }
}
