/*
 * Import handler contract. AddSummaryItems receives ImportSummary and ImportGroup lists along with
 * an NHibernate ISessionFactory. PerformImport takes one ImportGroup, three Boolean flags and a
 * BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.InnerClasses;
using NHibernate;
using System.ComponentModel;

namespace CalteNix.Addax.Tools
{
    public interface IModuleImportHandler
    {
        void AddSummaryItems(IList<ImportSummary> summaryItems, IList<ImportGroup> itemsGroups, ISessionFactory customSessionFactory);

        void PerformImport(ImportGroup selectedGroup, Boolean importAll, Boolean importNew, Boolean importModified, BackgroundWorker backgroundWorker);
    }
}
