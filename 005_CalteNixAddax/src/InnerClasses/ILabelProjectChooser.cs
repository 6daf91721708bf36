/*
 * A chooser contract: it is handed a list of DocumentPosition values and then asked to Show.
 */
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.InnerClasses
{
    public interface ILabelProjectChooser
    {
        void SetSelectedPositions(List<DocumentPosition> list);
        void Show();
    }
}
