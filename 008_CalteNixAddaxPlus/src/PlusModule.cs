/*
 * Autofac module that wires the extension's data services, lists, view models, views, print
 * generators, main tabs, access-right groups, document editor properties, extra actions, import
 * handlers and top menu items into the container when the module is loaded. Most types are
 * registered against a shared abstraction such as IPrintGenerator, IAccessRightsGroup or
 * TopMenuItem, so resolving a collection of that abstraction returns every implementation listed
 * here along with any registered elsewhere. Types registered without As are resolved by their own
 * concrete type, for example when a view asks for its view model through its constructor. Only
 * InvoiceList and StockList are singletons; every other registration keeps Autofac's default
 * lifetime and yields a new instance per resolve.
 */
using Autofac;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.Plus.Database;

namespace CalteNix.Addax.Plus
{
    /// <summary>
    /// Moduł rejestrujący w kontenerze usługi, widoki, wydruki i uprawnienia rozszerzenia
    /// </summary>
    public class PlusModule : Module
    {
        /// <summary>
        /// Autofac calls this once when the module is added to a ContainerBuilder. Order matters
        /// only where several registrations share a service and a single instance of it is
        /// resolved, because Autofac then returns the last one registered.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            #region Database

            // Services and data-access objects are exposed only through their interfaces, so
            // consumers depend on IStockDao, IInvoiceService and the like. With no lifetime given,
            // each dependent gets its own new instance.
            builder.RegisterType<Stocks.Database.StockDao>().As<IStockDao>();
            builder.RegisterType<Stocks.Database.RegistryItemDao>().As<IRegistryItemDao>();
            builder.RegisterType<Invoices.Database.InvoiceService>().As<IInvoiceService>();
            builder.RegisterType<Stocks.Database.StockService>().As<IStockService>();
            builder.RegisterType<StockDocuments.Database.StockDocumentsService>().As<IStockDocumentsService>();
            builder.RegisterType<Receipts.Database.ReceiptService>().As<IReceiptService>();
            builder.RegisterType<Purchases.Database.PurchaseService>().As<IPurchaseService>();
            builder.RegisterType<Stocks.Database.RegistryItemService>().As<IRegistryItemService>();

            #endregion

            #region Lists

            // SingleInstance makes the container hand the same InvoiceList object to every
            // consumer for the container's lifetime, so any state held in it is shared by all
            // views and view models that take it.
            builder.RegisterType<Invoices.Entities.InvoiceList>().SingleInstance();
            builder.RegisterType<Stocks.Entities.StockList>().SingleInstance();
            // These lists keep the default lifetime, so each resolve builds a separate object and
            // nothing held in one is visible through another.
            builder.RegisterType<StockDocuments.Entities.StockDocumentsList>();
            builder.RegisterType<Receipts.Entities.ReceiptList>();
            builder.RegisterType<Purchases.Entities.PurchaseList>();

            #endregion

            #region ViewModels

            // View models are registered as themselves so views can request them by concrete type.
            // StockDocumentsControl, for instance, takes a StockDocumentsControlViewModel in its
            // constructor and therefore receives a fresh one each time the control is created.
            builder.RegisterType<Invoices.Views.ViewModels.InvoiceControlViewModel>();
            builder.RegisterType<Stocks.Views.ViewModels.StockControlViewModel>();
            builder.RegisterType<StockDocuments.Views.ViewModels.StockDocumentsControlViewModel>();
            builder.RegisterType<Stocks.Views.ViewModels.OrderSummaryPropertiesViewModel>();
            builder.RegisterType<Receipts.Views.ViewModels.ReceiptControlViewModel>();
            builder.RegisterType<FiscalPrinters.Views.ViewModels.FiscalPrinterViewModel>();
            builder.RegisterType<FiscalPrinters.Views.ViewModels.FiscalReceiptHeaderViewModel>();
            builder.RegisterType<FiscalPrinters.Views.ViewModels.FiscalPrinterChangeVatRatesViewModel>();
            builder.RegisterType<FiscalPrinters.Views.ViewModels.FiscalPrinterPeriodicReportViewModel>();
            builder.RegisterType<FiscalPrinters.Views.ViewModels.FiscalPrinterAdvancedConfigViewModel>();
            builder.RegisterType<Purchases.Views.ViewModels.PurchaseControlViewModel>();
            builder.RegisterType<Stocks.Views.ViewModels.RegistryControlViewModel>();
            builder.RegisterType<Stocks.Views.ViewModels.PositionHistoryViewModel>();
            builder.RegisterType<Stocks.Views.ViewModels.OrderSummaryPropertiesViewModel>();

            #endregion

            #region Views

            // Autofac fills each view's constructor parameters from the registrations in the
            // container, so a view added here also needs its constructor dependencies registered.
            builder.RegisterType<Invoices.Views.InvoiceControl>();
            builder.RegisterType<Stocks.Views.StockControl>();
            builder.RegisterType<StockDocuments.Views.StockDocumentsControl>();
            builder.RegisterType<Purchases.Views.PurchaseControl>();
            builder.RegisterType<Stocks.Views.OrderSummaryPropertiesView>();
            builder.RegisterType<Receipts.Views.ReceiptControl>();
            builder.RegisterType<FiscalPrinters.Views.FiscalPrinterView>();
            builder.RegisterType<FiscalPrinters.Views.FiscalReceiptHeaderView>();
            builder.RegisterType<FiscalPrinters.Views.FiscalPrinterChangeVatRatesView>();
            builder.RegisterType<FiscalPrinters.Views.FiscalPrinterPeriodicReportView>();
            builder.RegisterType<FiscalPrinters.Views.FiscalPrinterAdvancedConfigView>();
            builder.RegisterType<Stocks.Views.RegistryControl>();
            builder.RegisterType<Stocks.Views.PositionHistoryView>();

            #endregion

            #region Print generators

            // Every generator here is exposed as IPrintGenerator. Resolving
            // IEnumerable<IPrintGenerator> includes all sixteen listed, while resolving a single
            // IPrintGenerator yields only the last one registered.
            builder.RegisterType<Invoices.PrintGenerators.InvoicePrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<StockDocuments.PrintGenerators.GoodsCreatedPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<StockDocuments.PrintGenerators.GoodsIssuedPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<StockDocuments.PrintGenerators.GoodsReceivedPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<StockDocuments.PrintGenerators.StocktakingPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<StockDocuments.PrintGenerators.SurplusReceivedPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<StockDocuments.PrintGenerators.InternalConsumptionPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Invoices.PrintGenerators.InvoiceCorrectionPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Invoices.PrintGenerators.InvoiceMarzaPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Invoices.PrintGenerators.InvoiceMpPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Invoices.PrintGenerators.InvoiceProFormaPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Invoices.PrintGenerators.InvoiceRrPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Receipts.PrintGenerators.ReceiptPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Purchases.PrintGenerators.PurchaseDocumentPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Purchases.PrintGenerators.PricingPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<Purchases.PrintGenerators.OrderPrintGenerator>().As<IPrintGenerator>();

            #endregion

            #region Tabs

            // The four tab items are registered as MainTabItem, so they are reached through the
            // base type and join any other tab items in the container.
            builder.RegisterType<Invoices.Views.InvoiceTabItem>().As<MainTabItem>();
            builder.RegisterType<Stocks.Views.StockTabItem>().As<MainTabItem>();
            builder.RegisterType<Receipts.Views.ReceiptTabItem>().As<MainTabItem>();
            builder.RegisterType<Purchases.Views.PurchaseDocumentsTabItem>().As<MainTabItem>();

            #endregion

            // When a single IApplicationVersion is resolved, Autofac returns the last registration
            // for it; a module loaded after this one that also registers IApplicationVersion would
            // take precedence.
            builder.RegisterType<Security.ApplicationVersionPlus>().As<IApplicationVersion>();

            #region Access rights

            // Each group builds its own tree of rights through GetGroupAccessRight, as
            // StockDocumentsAccessRights does. Registering the group as IAccessRightsGroup puts it
            // in any resolved collection of groups.
            builder.RegisterType<Invoices.InvoiceAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<Stocks.StockAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<StockDocuments.StockDocumentsAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<Receipts.ReceiptAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<Purchases.PurchaseAccessRights>().As<IAccessRightsGroup>();

            #endregion

            #region Editor properties

            // Sixteen editor property sets share the IDocumentEditorProperties service. Resolving
            // the collection returns all of them, while resolving one alone returns only the last
            // registered.
            builder.RegisterType<Invoices.Editors.InvoiceEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Invoices.CorrectionInvoiceEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<StockDocuments.Properties.GoodsCreatedEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<StockDocuments.Properties.GoodsIssuedEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<StockDocuments.Properties.GoodsReceivedEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<StockDocuments.Properties.StocktakingEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<StockDocuments.Properties.InternalConsumptionEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<StockDocuments.Properties.SurplusReceivedEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Invoices.Editors.InvoiceRrEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Invoices.Editors.InvoiceProFormaEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Invoices.Editors.InvoiceMpEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Invoices.Editors.InvoiceMarzaEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Receipts.ReceiptDocumentEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Purchases.Editors.PurchaseDocumentEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Purchases.Editors.PricingEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<Purchases.Editors.OrderEditorProperties>().As<IDocumentEditorProperties>();

            #endregion

            #region Additional actions

            // These actions are registered against their abstract base classes rather than
            // interfaces. Autofac accepts this only if the concrete type derives from the given
            // base; otherwise registration fails.
            builder.RegisterType<Stocks.Database.AdditionalOfferItemActionStock>().As<AdditionalOfferItemAction>();
            builder.RegisterType<Stocks.Database.AdditionalDocumentActionStock>().As<AdditionalDocumentAction>();
            builder.RegisterType<Invoices.Views.AdditionalViewActionInvoice>().As<AdditionalViewAction>();

            #endregion

            #region Import handlers

            // Both handlers share IModuleImportHandler, so resolving the collection returns both.
            builder.RegisterType<Backups.StockModuleImportHandler>().As<IModuleImportHandler>();
            builder.RegisterType<Backups.ImportRegistryItems>().As<IModuleImportHandler>();

            #endregion

            // ShowRegistryMenuItem, ImportDocumentFromXmlMenuItem and FiscalPrinterMenu are
            // exposed as TopMenuItem. The two generators between them are registered only as their
            // own types and must be requested directly.
            builder.RegisterType<Registry.ShowRegistryMenuItem>().As<TopMenuItem>();
            builder.RegisterType<Views.TopMenuItems.ImportDocumentFromXmlMenuItem>().As<TopMenuItem>();
            builder.RegisterType<Printing.GenerateSaleSummaryPdf>();
            builder.RegisterType<Stocks.OrderSummaryGenerator>();
            builder.RegisterType<FiscalPrinters.FiscalPrinterMenu>().As<TopMenuItem>();
        }
    }
}
