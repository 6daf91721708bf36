using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Named dictionaries (lists of fields); every call runs in the session the caller supplies.
    /// </summary>
    public interface IDictionaryDao
    {
        IList<DictionaryField> GetDictionary(string name, ISession session);

        void SaveDictionary(IList<DictionaryField> dictionary, string name, ISession session);
    }
}
