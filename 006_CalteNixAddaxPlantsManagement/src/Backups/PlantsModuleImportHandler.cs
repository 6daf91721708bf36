/*
 * Compares the page and label projects in an imported backup database with those already present
 * and writes the chosen ones into the current database. AddSummaryItems must run first. It reads
 * both project kinds through services bound to the imported session factory and splits them into
 * new and modified lists, which stay in fields. It also appends one count entry per kind to the
 * caller's summary list. PerformImport later reads those lists: modified projects take over the Id
 * of the present project with the same name, new ones have their Id cleared, and each pass runs in
 * its own transaction on the current database.
 */
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.PlantsManagement.Entities;
using CalteNix.Addax.PlantsManagement.Printing.Database;
using CalteNix.Addax.PlantsManagement.Services;
using CalteNix.Addax.Tools;
using NHibernate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalteNix.Addax.Service;
using System.ComponentModel;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Users;




namespace CalteNix.Addax.PlantsManagement.Backups
{
    public class PlantsModuleImportHandler : IModuleImportHandler
    {

        /// <summary>
        /// Services for the current database; they supply the present projects that imported ones
        /// are compared with and matched against.
        /// </summary>
        IPageProjectService pageProjectService;
        ILabelProjectService labelProjectService;

        /// <summary>
        /// Set by AddSummaryItems and used only to build the services that read the imported
        /// database.
        /// </summary>
        ISessionFactory importedDatabasSessionFactory;

        PageProjectService pageCustomService;
        /// <summary>
        /// Caller-owned list that AddSummaryItems appends to; this class does not create it.
        /// </summary>
        IList<ImportSummary> summaryItems;
        LabelProjectService labelCustomService;

        private IList<ImportGroup> itemsGroups;
        private IProductService productService;
        /// <summary>
        /// Filled by the Summarize methods and consumed by ImportModified and ImportNew, so
        /// PerformImport before AddSummaryItems leaves these null.
        /// </summary>
        private List<PageProject> newPageProjects;
        private List<PageProject> modifiedPageProjects;
        private List<LabelProject> newLabelProjects;
        private List<LabelProject> modifiedLabelProjects;
        private IList<PageProject> listOfPageProjects;
        private IList<LabelProject> listOfLabelProjects;

        public PlantsModuleImportHandler(ILabelProjectService labelProjectService, IPageProjectService pageProjectService, IProductService productService)
        {
            this.pageProjectService = pageProjectService;
            this.labelProjectService = labelProjectService;
            this.productService = productService;
        }

        #region IModuleImportHandler Members

        /// <summary>
        /// Runs the page summary before the label summary, each adding one ImportSummary, and then
        /// adds a single group of type PageProjects to the caller's group list.
        /// </summary>
        public void AddSummaryItems(IList<ImportSummary> summaryItems, IList<ImportGroup> itemsGroups, ISessionFactory customSessionFactory)
        {
            importedDatabasSessionFactory = customSessionFactory;
            this.summaryItems = summaryItems;
            this.itemsGroups = itemsGroups;
            SummarizePageProjects();
            SummarizeLabelProjects();
            itemsGroups.Add(new ImportGroup() { Enabled = true, Import = false, GroupName = PlantBackupStrings.ResourceManager.GetString("LabelProjectsGroup", ApplicationContext.CurrentCulture), GroupType = ImportGroup.ImportGroupType.PageProjects });


        }

        public void PerformImport(ImportGroup selectedGroup, bool importAll, bool importNew, bool importModified, BackgroundWorker backgroundWorker)
        {
            // Only the page and label project group types start an import; any other selected
            // group returns without touching the database.
            if (selectedGroup.GroupType != ImportGroup.ImportGroupType.PageProjects && selectedGroup.GroupType != ImportGroup.ImportGroupType.LabelProjects) return;

            // Modified projects are written before new ones, and each call opens its own
            // transaction, so a failure in the new-project pass leaves the committed modified
            // projects in place.
            if (importModified || importAll)
            {
                ImportModified(backgroundWorker);
            }
            if (importNew || importAll)
            {
                ImportNew(backgroundWorker);
            }
        }

        #endregion

        private void ImportModified(BackgroundWorker backgroundWorker)
        {
            // Opens a session on the current database through DatabaseFunc, not the imported
            // factory, because the projects are written into the running database.
            using (var session = DatabaseFunc.SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {

                try
                {
                    var ldao = new LabelProjectDao();
                    var pdao = new PageProjectDao();

                    #region Page Projects

                    // The 80 and 85 progress values here and 90 and 95 in ImportNew place these
                    // steps in a fixed order on the caller's progress bar.
                    backgroundWorker.ReportProgress(80, string.Format("Import zmienionych projektów stron"));

                    IList<PageProject> presentPageProjects = pageProjectService.GetAllProjects();
                    foreach (var pageProject in modifiedPageProjects)
                    {
                        // Single throws if no present project or more than one has this name, which
                        // rolls the whole batch back.
                        var dboundPageProject = presentPageProjects.Single(co => co.Name.Equals(pageProject.Name));
                        // The present project's Id replaces the imported one, so the save is aimed
                        // at the record with the same name in the current database.
                        pageProject.Id = dboundPageProject.Id;
                        pdao.SavePageProject(pageProject, session);
                    }

                    #endregion

                    #region Label Projects

                    backgroundWorker.ReportProgress(85, string.Format("Import zmienionych projektów etykiet"));

                    IList<LabelProject> presentLabelProjects = labelProjectService.GetAllProjects();
                    foreach (var labelProject in modifiedLabelProjects)
                    {
                        var dboundLabelProject = presentLabelProjects.Single(co => co.Name.Equals(labelProject.Name));
                        labelProject.Id = dboundLabelProject.Id;
                        ldao.SaveLabelProjectXml(labelProject, session);
                    }
                    #endregion


                    // Page and label updates share this single transaction, so both are committed
                    // together or not at all.
                    transaction.Commit();
                }

                catch (Exception ex)
                {
                    // Any failure, including the exception Single throws when a name does not
                    // match, rolls back every save made in this pass and is then rethrown to the
                    // caller.
                    transaction.Rollback();
                    throw;
                }

            }

        }

        private void ImportNew(BackgroundWorker backgroundWorker)
        {
            using (var session = DatabaseFunc.SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {

                try
                {


                    var ldao = new LabelProjectDao();
                    var pdao = new PageProjectDao();
                    #region Page Projects

                    backgroundWorker.ReportProgress(90, string.Format("Import nowych projektów stron"));

                    foreach (var project in newPageProjects)
                    {
                        // The Id from the imported database is cleared, so the project reaches the
                        // save without the key it had in the backup.
                        project.Id = null;
                        pdao.SavePageProject(project, session);
                    }


                    #endregion

                    #region Label Projects

                    backgroundWorker.ReportProgress(95, string.Format("Import nowych projektów etykiet"));

                    foreach (var labelProject in newLabelProjects)
                    {
                        labelProject.Id = null;
                        ldao.SaveLabelProjectXml(labelProject, session);
                    }
                    #endregion

                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    transaction.Rollback();
                    throw;
                }

            }
        }


        private void SummarizePageProjects()
        {

            // A fresh PageProjectService bound to the imported session factory reads the backup's
            // projects, while pageProjectService still reads the current database.
            pageCustomService = new PageProjectService(importedDatabasSessionFactory, new PageProjectDao(), new LabelProjectDao());
            listOfPageProjects = pageCustomService.GetAllProjects();
            IList<PageProject> listOfPresentPageProjects = pageProjectService.GetAllProjects();


            // Keeps the imported projects that have no business-equal match among present ones.
            // For example, imported A matching a present A exactly is dropped, B differing from a
            // present B goes on, and C with no present counterpart goes on.
            newPageProjects = listOfPageProjects.Where(cont => !listOfPresentPageProjects.Any(c => c.BusinessEquals(cont))).ToList();
            // From those survivors, any whose name matches a present project counts as modified; B
            // in the example above lands here.
            modifiedPageProjects = newPageProjects.Where(c => listOfPresentPageProjects.Any(co => co.Name.Equals(c.Name))).ToList();
            // Removes the modified items from the new list, so each project is counted only once;
            // C from the example stays as new.
            newPageProjects = newPageProjects.Where(co => !modifiedPageProjects.Contains(co)).ToList();

            summaryItems.Add(new ImportSummary()
                {
                    ObjectsName = PlantBackupStrings.ResourceManager.GetString("PageProjects", ApplicationContext.CurrentCulture),
                    NewAmount = (ulong)newPageProjects.Count,
                    ModifiedAmount = (ulong)modifiedPageProjects.Count,
                    ObjectType = typeof(PageProject)
                });
        }


        private void SummarizeLabelProjects()
        {
                              
            // Uses the same split as SummarizePageProjects: drop business-equal matches, mark
            // same-name ones as modified, and keep the rest as new.
            labelCustomService = new LabelProjectService(importedDatabasSessionFactory, new LabelProjectDao());
            listOfLabelProjects = labelCustomService.GetAllProjects();            
            IList<LabelProject> listOfPresentLabelProjects = labelProjectService.GetAllProjects();


            newLabelProjects = listOfLabelProjects.Where(cont => !listOfPresentLabelProjects.Any(c => c.BusinessEquals(cont))).ToList();
            modifiedLabelProjects = newLabelProjects.Where(c => listOfPresentLabelProjects.Any(co => co.Name.Equals(c.Name))).ToList();
            newLabelProjects = newLabelProjects.Where(co => !modifiedLabelProjects.Contains(co)).ToList();

            summaryItems.Add(new ImportSummary()
            {
                ObjectsName = PlantBackupStrings.ResourceManager.GetString("LabelProjects", ApplicationContext.CurrentCulture),
                NewAmount = (ulong)newLabelProjects.Count,
                ModifiedAmount = (ulong)modifiedLabelProjects.Count,
                ObjectType = typeof(LabelProject)
            });
        }
    }
}
