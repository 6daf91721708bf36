/*
 * Reads and writes numbered counters, each with a current ulong value and a ResetType. It also
 * produces document number strings from a DocumentTypes value and an int subtype.
 */
using System;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Service
{
    public interface ICounterService
    {
        ulong GetCurrentValue(int counterNumber);
        void SetCurrentValue(int counterNumber, ulong newValue);

        ResetType GetCurrentType(int counterNumber);
        void SetCurrentType(int counterNumber, ResetType newValue);

        String LastDocumentNumber(DocumentTypes documentType, int documentSubtype);
        String GetNextDocumentNumber(DocumentTypes documentType, int documentSubtype);
    }
}
