using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.InnerClasses
{
    /// <summary>
    /// Extension point around saving a document and changing stock with it. The base program
    /// does nothing here and accepts every document; a plug-in registers a derived class in
    /// its place.
    /// </summary>
    public class AdditionalDocumentAction
    {
        public virtual void BeforeSaveAction(Document document)
        {
        }

        /// <summary>
        /// Runs inside the save transaction, in the session of the save.
        /// </summary>
        public virtual void SaveAction(Document document, ISession session)
        {
        }

        public virtual void AfterSaveAction(Document document)
        {
        }

        public virtual void PerformStockAction(Document document)
        {
        }

        public virtual void RollbackStockAction(Document document)
        {
        }

        /// <summary>
        /// False stops the save or the stock change; revertAction tells a rollback from a
        /// stock change.
        /// </summary>
        public virtual bool VerifyAction(Document document, bool revertAction = false)
        {
            return true;
        }
    }
}
