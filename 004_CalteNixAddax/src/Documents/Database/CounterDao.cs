/*
 * Reads and advances numbered counters, which reset yearly, monthly or never, and builds document
 * numbers from them. A number has an optional configured prefix, an optional type id and the
 * counter value, followed by year or month and year according to the reset type. The caller
 * supplies the session and any transaction, so nothing here commits. Only GetCurrentAndMove, and
 * GetNextDocumentNumberAndMove through it, advance a counter. The other readers only preview or
 * show the counter's state.
 */
using System;
using System.Linq;
using System.Text;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using NHibernate;
using CalteNix.Addax.Config;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Documents.Database
{
    class CounterDao : ICounterDao
    {
        #region ICounterDao Members

        /// <summary>
        /// CheckForReset runs first, so a counter past its period reports 1 rather than the stored
        /// value.
        /// </summary>
        public ulong GetCurrentValue(int counterNumber, ISession session)
        {
            Counter counter = session.QueryOver<Counter>()
                .Where(c => c.CounterNumber == counterNumber)
                .SingleOrDefault();
            CheckForReset(counter);
            return counter.CurrentValue;
        }

        /// <summary>
        /// Resets the counter in memory only, and the caller persists the change. Annual counters
        /// reset when the last reset was in an earlier year. Monthly counters also reset on a lower
        /// month number, for example last reset in month 3 and now month 5.
        /// </summary>
        private void CheckForReset(Counter counter)
        {
            if (counter.ResetType == ResetType.Annually)
                if (counter.LastResetDate.Year < DateTime.Now.Year)
                {
                    counter.CurrentValue = 1;
                    counter.LastResetDate = DateTime.Now;
                }
            if (counter.ResetType == ResetType.Monthly)
                if (counter.LastResetDate.Year < DateTime.Now.Year || counter.LastResetDate.Month < DateTime.Now.Month)
                {
                    counter.CurrentValue = 1;
                    counter.LastResetDate = DateTime.Now;
                }
        }

        public void SetCurrentValue(int counterNumber, ulong newValue, ISession session)
        {
            Counter counter = session.QueryOver<Counter>()
                .Where(c => c.CounterNumber == counterNumber)
                .SingleOrDefault();
            counter.CurrentValue = newValue;
            // Moving the reset date to now stops CheckForReset from overwriting the new value
            // until the next period.
            counter.LastResetDate = DateTime.Now;
            session.Update(counter);
        }

        /// <summary>
        /// Returns the current value and stores the value plus one. For example, an annual counter
        /// at 7 returns "7/" plus the current year and stores 8. A monthly counter gives "7/5/"
        /// plus the year in month 5, with no zero padding.
        /// </summary>
        public String GetCurrentAndMove(int counterNumber, ISession session)
        {
            Counter counter = session.QueryOver<Counter>()
                .Where(c => c.CounterNumber == counterNumber)
                .SingleOrDefault();
            CheckForReset(counter);
            ulong result = counter.CurrentValue;
            counter.CurrentValue++;
            session.Update(counter);

            if (counter.ResetType == ResetType.Annually)
                return String.Format("{0}/{1}", result, DateTime.Now.Year);
            else if (counter.ResetType == ResetType.Monthly)
                return string.Format("{0}/{1}/{2}", result, DateTime.Now.Month, DateTime.Now.Year);
            // Counters with neither reset type give the bare number.
            return "" + result;
        }

        public ResetType GetCurrentType(int counterNumber, ISession session)
        {
            Counter counter = session.QueryOver<Counter>()
                .Where(c => c.CounterNumber == counterNumber)
                .SingleOrDefault();
            return counter.ResetType;
        }

        /// <summary>
        /// Assembles the number as prefix, then type id, then counter part, each followed by a
        /// slash. For example, it gives "&lt;prefix&gt;/&lt;type id&gt;/7/&lt;year&gt;", and it
        /// advances the counter once.
        /// </summary>
        public String GetNextDocumentNumberAndMove(DocumentTypes documentType, int documentSubtype, ISession session)
        {
            StringBuilder result = new StringBuilder();
            if (!String.IsNullOrWhiteSpace(Configuration.Root["DocumentsSettings"]["DocumentNumberPrefix"].SimpleValue))
                result.Append(Configuration.Root["DocumentsSettings"]["DocumentNumberPrefix"].SimpleValue + "/");
            if ((bool)Configuration.Root["DocumentsSettings"]["DocumentTypeInNumber"].GetValue())
                result.Append(DocumentHelpers.GetDocumentTypeId(documentType, documentSubtype) + "/");
            result.Append(GetCurrentAndMove(DocumentHelpers.GetCounterNumber(documentType, documentSubtype), session));
            return result.ToString();
        }

        public void SetCurrentType(int counterNumber, ResetType newValue, ISession session)
        {
            Counter counter = session.QueryOver<Counter>()
                .Where(c => c.CounterNumber == counterNumber)
                .SingleOrDefault();
            counter.ResetType = newValue;
            // The reset date restarts, so the new reset type counts its period from now.
            counter.LastResetDate = DateTime.Now;
            session.Save(counter);
        }

        #endregion /ICounterDao Members

        /// <summary>
        /// Shows the stored value minus one without calling CheckForReset or advancing the counter.
        /// For example, a stored 8 gives 7. The period shown is always the current one.
        /// </summary>
        public string GetLastDocumentNumber(DocumentTypes documentType, int documentSubtype, NHibernate.ISession session)
        {
            StringBuilder result = new StringBuilder();
            if (!String.IsNullOrWhiteSpace(Configuration.Root["DocumentsSettings"]["DocumentNumberPrefix"].SimpleValue))
                result.Append(Configuration.Root["DocumentsSettings"]["DocumentNumberPrefix"].SimpleValue + "/");
            if ((bool)Configuration.Root["DocumentsSettings"]["DocumentTypeInNumber"].GetValue())
                result.Append(DocumentHelpers.GetDocumentTypeId(documentType, documentSubtype) + "/");

            var counter = session.QueryOver<Counter>()
               .Where(c => c.CounterNumber == DocumentHelpers.GetCounterNumber(documentType, documentSubtype))
               .SingleOrDefault();

            if (counter.ResetType == ResetType.Annually)
            {
                result.Append(String.Format("{0}/{1}", counter.CurrentValue-1, DateTime.Now.Year));
                return result.ToString();
            }
            else if (counter.ResetType == ResetType.Monthly)
            {
                result.Append(string.Format("{0}/{1}/{2}", counter.CurrentValue-1, DateTime.Now.Month, DateTime.Now.Year));
                return result.ToString();
            }

            result.Append(counter.CurrentValue-1);
            
            return result.ToString();
        }


        /// <summary>
        /// Builds the number that GetNextDocumentNumberAndMove would issue now, applying a due
        /// reset in memory, and leaves the counter unmoved.
        /// </summary>
        public string GetNextDocumentNumber(DocumentTypes documentType, int documentSubtype, NHibernate.ISession session)
        {
            StringBuilder result = new StringBuilder();
            if (!String.IsNullOrWhiteSpace(Configuration.Root["DocumentsSettings"]["DocumentNumberPrefix"].SimpleValue))
                result.Append(Configuration.Root["DocumentsSettings"]["DocumentNumberPrefix"].SimpleValue + "/");
            if ((bool)Configuration.Root["DocumentsSettings"]["DocumentTypeInNumber"].GetValue())
                result.Append(DocumentHelpers.GetDocumentTypeId(documentType, documentSubtype) + "/");

            Counter counter = session.QueryOver<Counter>()
                .Where(c => c.CounterNumber == DocumentHelpers.GetCounterNumber(documentType, documentSubtype))
                .SingleOrDefault();

            CheckForReset(counter);
            ulong nextValue = counter.CurrentValue;

            if (counter.ResetType == ResetType.Annually)
                result.Append(String.Format("{0}/{1}", nextValue, DateTime.Now.Year));
            else if (counter.ResetType == ResetType.Monthly)
                result.Append(string.Format("{0}/{1}/{2}", nextValue, DateTime.Now.Month, DateTime.Now.Year));
            else
                result.Append(nextValue);
            return result.ToString();
        }
    }
}
