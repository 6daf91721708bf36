/*
 * Describes a document printer that is set up through boolean switches and a euro exchange rate,
 * then turns a Document into output through GeneratePrintDocument. That method takes a file name
 * to use and returns a string.
 */
using System;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Printing
{
    public interface IPrintGenerator
    {
        Boolean PrintDuplicate { get; set; }
        int HandledCounterNumber { get; }

        Boolean AddContractorRemarks { get; set;}
        Boolean AddContractorTelephone { get; set; }
        /// <summary>
        /// Each read-only Possible getter sits beside the settable switch it is named after.
        /// AddContractorTelephone, AddSerialNumber and AddQuantitySummary have no such getter.
        /// </summary>
        Boolean AddContractorRemarksPossible { get; }

        Boolean AddProductCode { get; set; }
        Boolean AddProductCodePossible { get; }

        Boolean AddProductSize { get; set; }
        Boolean AddProductSizePossible { get; }

        Boolean AddProductContainer { get; set; }
        Boolean AddProductContainerPossible { get; }

        Boolean AddProductPkwiu { get; set; }
        Boolean AddSerialNumber { get; set; }
        Boolean AddProductPkwiuPossible { get; }

        Boolean PrintEuroValuePossible { get; }
        Boolean PrintEuroValue { get; set; }
        Boolean AddQuantitySummary { get; set; }
        /// <summary>
        /// This is a double, unlike the decimal amounts that IPaymentService and IDocumentService
        /// return.
        /// </summary>
        double EuroExchangeRate { get; set; }

        string GeneratePrintDocument(Document documentUsed, string fileNameToUse);

      
    }
}
