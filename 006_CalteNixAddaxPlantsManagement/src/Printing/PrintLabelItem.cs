/*
 * One entry to print as labels, built from either an offer item or a contractor, with project
 * names and a copy count. Each constructor sets one of OfferItem or Contractor and leaves the
 * other null. Those values and the project names are fixed after construction, while Amount and
 * the two extra texts stay settable.
 */
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.PlantsManagement.Printing
{
    public class PrintLabelItem
    {
        public OfferItem OfferItem { get; private set; }
        public Contractor Contractor { get; private set; }
        public string ProjectName { get; private set; }
        public string ProjectBackName { get; private set; }
        public string AdditionalText1 { get; set; }
        public string AdditionalText2 { get; set; }
        public int Amount { get; set; }

        public PrintLabelItem(OfferItem offItem, string projectNamec, string projBackName, int amountc)
        {
            OfferItem = offItem;
            ProjectName = projectNamec;
            Amount = amountc;
            ProjectBackName = projBackName;
        }

        public PrintLabelItem(Contractor contractor, string projectNamec, string projBackName, int amountc)
        {
            Contractor = contractor;
            ProjectName = projectNamec;
            Amount = amountc;
            ProjectBackName = projBackName;
        }
    }
}
