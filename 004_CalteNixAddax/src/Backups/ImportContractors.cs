/*
 * Compares contractors read from a separate import database with those already present, sorts the
 * incoming ones into new and modified sets, and then writes them to the database opened through
 * DatabaseFunc. AddSummaryItems must run before PerformImport, because it fills the lists that the
 * import loops read. An incoming contractor counts as modified when no present contractor is
 * business-equal to it, but a present, non-Historyczny one has the same non-blank Nip. The import
 * then marks that present record Historyczny and saves the incoming one as a further record. The
 * modified and new sets are each saved in their own transaction.
 */
namespace CalteNix.Addax.Backups
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using CalteNix.Addax.Contractors.Database;
    using CalteNix.Addax.Entities;
    using CalteNix.Addax.Enumerations;
    using CalteNix.Addax.Helpers;
    using CalteNix.Addax.Service;
    using CalteNix.Addax.Tools;
    using CalteNix.Addax.Users;

    using NHibernate;

    public class ImportContractors : IModuleImportHandler
    {
        private readonly IContractorService contractorService;
        /// <summary>
        /// Built over the import session factory on each AddSummaryItems call, unlike the injected
        /// contractorService, which reads the present contractors.
        /// </summary>
        private IContractorService contractorCustomService;

        private List<Contractor> modifiedContractors;

        private List<Contractor> newContractors;

        private IList<Contractor> listOfPresentContractors;

        private IList<Contractor> listOfContractors;

        public ImportContractors(IContractorService contractorService)
        {
            this.contractorService = contractorService;
        }

        public void AddSummaryItems(
            IList<CalteNix.Addax.InnerClasses.ImportSummary> summaryItems, IList<CalteNix.Addax.InnerClasses.ImportGroup> itemsGroups, ISessionFactory customSessionFactory)
        {
            this.contractorCustomService = new ContractorService(customSessionFactory, new ContractorDao());
            this.listOfContractors = this.contractorCustomService.GetAllContractors().ToList();
            // Source contractors of type Znacznik are never counted, compared or imported.
            this.listOfContractors = this.listOfContractors.Where(c => c.ContractorType != ContractorTypes.Znacznik).ToList();

            this.listOfPresentContractors = this.contractorService.GetAllContractors().ToList();

            // An incoming contractor is a candidate when no present contractor is BusinessEquals
            // to it; the candidates are then split into modified and truly new.
            this.newContractors = this.listOfContractors.Where(cont => !this.listOfPresentContractors.Any(c => c.BusinessEquals(cont))).ToList();
            // Example: an incoming non-Historyczny contractor with Nip 123 and changed details
            // fails BusinessEquals but matches a present active contractor with Nip 123, so it
            // lands here. Present contractors with a null or blank Nip never match.
            this.modifiedContractors =
                this.newContractors.Where(c => c.ContractorType != ContractorTypes.Historyczny)
                    .Where(c => this.listOfPresentContractors.Where(co => co.ContractorType != ContractorTypes.Historyczny && !string.IsNullOrWhiteSpace(co.Nip)).Any(co => co.Nip.Equals(c.Nip))).ToList();
            // Removes the modified ones, so no contractor is counted or saved twice.
            this.newContractors = this.newContractors.Where(co => !this.modifiedContractors.Contains(co)).ToList();

            // The summary reports the sizes of the two sets just built, cast to ulong.
            summaryItems.Add(new CalteNix.Addax.InnerClasses.ImportSummary()
                                 {
                                     ObjectsName = BackupStrings.ResourceManager.GetString("Contractors", ApplicationContext.CurrentCulture),
                                     NewAmount = (ulong)this.newContractors.Count,
                                     ModifiedAmount = (ulong)this.modifiedContractors.Count,
                                     ObjectType = typeof(Contractor)
                                 });
        }

        public void PerformImport(
            CalteNix.Addax.InnerClasses.ImportGroup selectedGroup, bool importAll, bool importNew, bool importModified, BackgroundWorker backgroundWorker)
        {
            // Contractors are imported only for the Universal, HomeProject and All groups; any
            // other group leaves the database untouched.
            if (selectedGroup.GroupType != CalteNix.Addax.InnerClasses.ImportGroup.ImportGroupType.Universal &&
                selectedGroup.GroupType != CalteNix.Addax.InnerClasses.ImportGroup.ImportGroupType.HomeProject &&
                selectedGroup.GroupType != CalteNix.Addax.InnerClasses.ImportGroup.ImportGroupType.All) return;

            // Modified contractors are handled before new ones. Setting importAll alone runs both
            // imports.
            if (importModified | importAll)
            {
                this.ImportModified(backgroundWorker);
            }

            if (importNew | importAll)
            {
                this.ImportNew(backgroundWorker);
            }
        }

        private void ImportModified(BackgroundWorker backgroundWorker)
        {
            // Writes through DatabaseFunc.SessionFactory rather than the injected service, and the
            // whole loop shares one transaction.
            using (var session = DatabaseFunc.SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        ContractorDao contractorDao = new ContractorDao();
                        int counter = 1;
                        foreach (var modifiedContractor in this.modifiedContractors)
                        {
                            // The progress percentage stays at 10 and only the message changes;
                            // for example, the third of seven contractors reads (3/7).
                            backgroundWorker.ReportProgress(
                                10, string.Format("Import zmienionych kontrahentów ({0}/{1})", counter, this.modifiedContractors.Count));
                            // AddSummaryItems only counted a contractor as modified when a present,
                            // non-Historyczny contractor with a non-blank equal Nip existed; no match
                            // remains when an earlier contractor in this loop already archived it.
                            Contractor contractorFromDb = this.listOfPresentContractors.Where(
                                co => co.ContractorType != ContractorTypes.Historyczny && co.Nip != null && co.Nip.Equals(modifiedContractor.Nip)).FirstOrDefault();
                            if (contractorFromDb != null)
                            {
                                // The present record is kept but marked Historyczny, while the
                                // imported version is saved with its own non-Historyczny type.
                                contractorFromDb.ContractorType = ContractorTypes.Historyczny;
                                contractorDao.UpdateContractor(contractorFromDb, session);
                            }
                            // Clears the identifier read from the import database before saving
                            // the contractor in this session.
                            modifiedContractor.Id = null;
                            contractorDao.SaveContractor(modifiedContractor, session);
                            counter++;
                        }

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        // Any failure rolls back every archive and insert in this batch, then
                        // passes the exception on.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        private void ImportNew(BackgroundWorker backgroundWorker)
        {
            // Runs in its own session and transaction, so a failure here rolls back only the new
            // contractors; modified ones already committed stay.
            using (var session = DatabaseFunc.SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    try
                    {
                        ContractorDao contractorDao = new ContractorDao();
                        int counter = 1;
                        foreach (var newContractor in this.newContractors)
                        {
                            backgroundWorker.ReportProgress(
                                10, string.Format("Import nowych kontrahentów ({0}/{1})", counter, this.newContractors.Count));
                            // As with modified contractors, the identifier from the import
                            // database is cleared before saving.
                            newContractor.Id = null;
                            contractorDao.SaveContractor(newContractor, session);
                            counter++;
                        }

                        transaction.Commit();
                    }
                    catch (Exception)
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }
    }
}
