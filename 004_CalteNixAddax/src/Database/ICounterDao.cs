/*
 * Declares access to numbering counters addressed by an int number, each with a ulong current
 * value and a ResetType. The document-number calls address counters through a DocumentTypes value
 * and a subtype instead.
 */
using CalteNix.Addax.Enumerations;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Numbering counters, keyed by counter number; document numbers are built from them.
    /// </summary>
    public interface ICounterDao
    {
        ulong GetCurrentValue(int counterNumber, ISession session);

        void SetCurrentValue(int counterNumber, ulong newValue, ISession session);

        string GetCurrentAndMove(int counterNumber, ISession session);

        ResetType GetCurrentType(int counterNumber, ISession session);

        /// <summary>
        /// GetNextDocumentNumberAndMove has a counterpart without "AndMove"; callers choose between
        /// the two by name.
        /// </summary>
        string GetNextDocumentNumberAndMove(DocumentTypes documentType, int documentSubtype, ISession session);

        void SetCurrentType(int counterNumber, ResetType newValue, ISession session);

        string GetLastDocumentNumber(DocumentTypes documentType, int documentSubtype, ISession session);

        string GetNextDocumentNumber(DocumentTypes documentType, int documentSubtype, ISession session);
    }
}
