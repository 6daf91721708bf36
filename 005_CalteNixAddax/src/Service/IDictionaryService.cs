/*
 * Loads and saves lists of DictionaryField entries under a string name. SaveCategories takes the
 * same arguments as SaveDictionary.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Service
{
    public interface IDictionaryService
    {
        IList<DictionaryField> GetDictionary(String name);
        void SaveDictionary(IList<DictionaryField> dictionary, String name);
        void SaveCategories(IList<DictionaryField> dictionary, string name);
    }
}
