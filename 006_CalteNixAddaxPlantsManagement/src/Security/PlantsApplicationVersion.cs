/*
 * Identifies this application to the IApplicationVersion contract by the fixed name
 * "PlantsManagement".
 */
using CalteNix.Addax.InnerClasses;

namespace CalteNix.Addax.PlantsManagement.Security
{
    class PlantsApplicationVersion : IApplicationVersion
    {

        public string Name
        {
            get { return "PlantsManagement"; }
        }

        
    }
}
