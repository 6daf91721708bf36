using NHibernate;

namespace CalteNix.Addax.InnerClasses
{
    /// <summary>
    /// Extra work a module does for an object imported from a backup: PerformInit loads what the
    /// object needs while the backup session is open, PerformAction runs after the object is
    /// saved in the import session, and OnCommit / OnRollback finish or undo the file operations
    /// when the import transaction ends.
    /// </summary>
    public abstract class AdditionalAction
    {
        public abstract void PerformAction(object savedObject, object oldPictures, string pictureFolderPath, ISession session);

        public abstract void PerformInit(object target, object session);

        public abstract void OnCommit();

        public abstract void OnRollback();
    }
}
