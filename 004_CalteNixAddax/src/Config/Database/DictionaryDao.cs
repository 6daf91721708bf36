/*
 * Reads and rewrites the DictionaryField rows that share a NameDict, on a session and transaction
 * owned by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using CalteNix.Addax.Entities;
using System.Windows;
using NHibernate.Linq;
using CalteNix.Addax.Database;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Config.Database
{
    class DictionaryDao : IDictionaryDao
    {
        public IList<DictionaryField> GetDictionary(string name,ISession session)
        {
           // Filtering by name runs in the query, while sorting by OrderId happens in memory after
           // List().
           return session.QueryOver<DictionaryField>().Where(di => di.NameDict == name).List().OrderBy(di => di.OrderId).ToList();
        }
        public void SaveDictionary(IList<DictionaryField> dictionary,string name,ISession session)
        {
            // Stored and incoming lists are matched by position after each is sorted by OrderId.
            // Surplus stored rows are deleted from the end, extra incoming rows are inserted as
            // new ones, and matched rows are updated only when their value differs. For example,
            // stored [A,B,C] and incoming [A,X] delete C and change B to X, and an empty incoming
            // list deletes every stored row.
            var dicELements = session.QueryOver<DictionaryField>().Where(di => di.NameDict == name).List().OrderBy(di => di.OrderId).ToList();
            var tempDicElements = dictionary.OrderBy(di => di.OrderId).ToList();
            // If the saved dictionary contains more elements, delete them
            while (dicELements.Count > tempDicElements.Count)
            {
                session.Delete(dicELements.Last());
                dicELements.Remove(dicELements.Last());
            }
            for (int i=0; i < tempDicElements.Count;i++)
            {
                if(i >= dicELements.Count)
                { 
                    tempDicElements[i].Id = null;
                    tempDicElements[i].OrderId = i+1;
                    session.Save(tempDicElements[i]);
                } 
                else 
                {
                    if (tempDicElements[i].ValueField != dicELements[i].ValueField)
                    {
                        dicELements[i].ValueField = tempDicElements[i].ValueField;
                        dicELements[i].OrderId = i+1;
                        session.SaveOrUpdate(dicELements[i]);
                    }
                }
            }
        }
    }
}
