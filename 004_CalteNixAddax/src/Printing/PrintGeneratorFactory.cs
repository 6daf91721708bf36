/*
 * Maps each injected print generator to the counter number it reports, and returns the one whose
 * number matches a document's type and subtype.
 */
using System.Collections.Generic;
using System.Linq;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Printing
{
    public class PrintGeneratorFactory
    {
        public PrintGeneratorFactory(IEnumerable<IPrintGenerator> printGenerators)
        {
            // ToDictionary throws ArgumentException if two generators report the same counter
            // number.
            RegisteredGenerators = printGenerators.ToDictionary(printGen => printGen.HandledCounterNumber);
        }

        public IPrintGenerator GetPrintGenerator(Document documentToPrint)
        {
            // Returns null when no generator is registered for the document, so callers must check
            // before printing.
            if(!RegisteredGenerators.ContainsKey(DocumentHelpers.GetCounterNumber((DocumentTypes)documentToPrint.DocumentType, documentToPrint.DocumentSubtype))) return null;
            return RegisteredGenerators[DocumentHelpers.GetCounterNumber((DocumentTypes)documentToPrint.DocumentType, documentToPrint.DocumentSubtype)];
        }

        private Dictionary<int, IPrintGenerator> RegisteredGenerators { get; set; }
    }
}
