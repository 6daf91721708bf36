/*
 * Registers the program's components with an Autofac container builder, so that constructors
 * elsewhere can receive them. Most implementations are registered behind an interface. A group of
 * list types is held as shared single instances, and views, view models and helpers are registered
 * as their own concrete types with a new instance built on each resolve. Several groups of
 * implementations share one service type, such as tab items, menu items, access-rights groups,
 * print generators and editor properties, so a consumer can receive the whole group as a
 * collection. The NHibernate session factory is taken from a static property while the
 * registrations run, so it must already exist at that point.
 */
using Autofac;
using CalteNix.Addax.Views;
using CalteNix.Addax.Offers.Database;
using CalteNix.Addax.Products.Database;
using CalteNix.Addax.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Contractors.Database;
using CalteNix.Addax.Users.Database;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Views.ViewCreators;
using CalteNix.Addax.Views.ViewModels;
using CalteNix.Addax.Backups;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Exports.Pdf;
using CalteNix.Addax.Exports.Excel;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.Exports.Helpers;
using CalteNix.Addax.Products.Entities;
using CalteNix.Addax.Contractors.Entities;
using CalteNix.Addax.Offers.Entities;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.AccessRights.AccesRightsObjects;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Contractors.Views;
using CalteNix.Addax.Contractors.Views.ViewModels;
using CalteNix.Addax.Offers;
using CalteNix.Addax.Offers.Views;
using CalteNix.Addax.Offers.Views.ViewModels;
using CalteNix.Addax.Backups.Views;
using CalteNix.Addax.Printing;
using CalteNix.Addax.Products.Views;
using CalteNix.Addax.Security;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Config.Database;
using CalteNix.Addax.Config.Views;
using CalteNix.Addax.Config.Views.ViewModels;
using CalteNix.Addax.Exports.Views;
using CalteNix.Addax.Exports.Views.ViewModels;
using CalteNix.Addax.Exports;
using CalteNix.Addax.Roles.Database;
using CalteNix.Addax.Roles.Views;
using CalteNix.Addax.Roles.Views.ViewModels;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Printing.Views.ViewModels;
using CalteNix.Addax.Backups.Views.ViewModels;
using NHibernate;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.Stocks.Database;
using CalteNix.Addax.Service;
using CalteNix.Addax.Services;
using CalteNix.Addax.Views.TopMenuItems;
using CalteNix.Addax.Products.Views.ViewModels;
using CalteNix.Addax.Users.Views;
using CalteNix.Addax.Users.Views.ViewModels;

namespace CalteNix.Addax
{
    /// <summary>
    /// Autofac module: deriving from Module lets a container builder take in every registration
    /// below at once through RegisterModule, instead of the caller listing them itself.
    /// </summary>
    public class BasicModule : Module
    {
        /// <summary>
        /// Autofac calls this with the builder being configured. Nothing here resolves anything, so
        /// the order only matters where several components share a service type: the last one
        /// registered answers a single resolve, and registration order is the enumeration order.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
#region Dao

            // Each implementation is exposed only through its interface, so a consumer must ask
            // for the interface and resolving the concrete type will fail. With no lifetime given,
            // Autofac builds a new instance per dependency. Autofac satisfies each constructor
            // from the container, using the longest constructor whose parameters it can all
            // resolve.
            builder.RegisterType<ContractorDao>().As<IContractorDao>();
            builder.RegisterType<OfferItemDao>().As<IOfferItemDao>();
            builder.RegisterType<ProductDao>().As<IProductDao>();
            builder.RegisterType<BaseDocumentsDao>().As<IBaseDocumentsDao>();
            builder.RegisterType<UserDao>().As<IUserDao>();
            builder.RegisterType<PaymentDao>().As<IPaymentDao>();
            builder.RegisterType<RoleDao>().As<IRoleDao>();
            builder.RegisterType<CounterDao>().As<ICounterDao>();
            builder.RegisterType<DocumentDao>().As<IDocumentDao>();
            builder.RegisterType<ContractorDao>().As<IContractorDao>();
            builder.RegisterType<ConfigNodeDao>().As<IConfigNodeDao>();
            builder.RegisterType<CounterDao>().As<ICounterDao>();
            builder.RegisterType<DictionaryDao>().As<IDictionaryDao>();
            builder.RegisterType<StockDao>().As<IStockDao>();

#endregion

#region Service

            // Same pattern as the block above: interface-only exposure and a fresh instance per
            // resolve. A service whose constructor takes one of the interfaces registered above
            // gets its own instance of that implementation.
            builder.RegisterType<ContractorService>().As<IContractorService>();
            builder.RegisterType<OfferItemService>().As<IOfferItemService>();
            builder.RegisterType<ProductService>().As<IProductService>();
            builder.RegisterType<BillService>().As<IBillService>();
            builder.RegisterType<UserService>().As<IUserService>();
            builder.RegisterType<PaymentService>().As<IPaymentService>();
            builder.RegisterType<RoleService>().As<IRoleService>();
            builder.RegisterType<DocumentService>().As<IDocumentService>();
            builder.RegisterType<ContractorService>().As<IContractorService>();
            builder.RegisterType<CounterService>().As<ICounterService>();
            builder.RegisterType<CorrectionService>().As<ICorrectionService>();
            builder.RegisterType<SpecificationService>().As<ISpecificationService>();
            builder.RegisterType<DictionaryService>().As<IDictionaryService>();
            builder.RegisterType<StockService>().As<IStockService>();
            builder.RegisterType<ClientOrderService>().As<IClientOrderService>();
            builder.RegisterType<ClientOrderMissingService>().As<IClientOrderMissingService>();

#endregion

#region Entities

            // SingleInstance makes the container create each list once, on first resolve, and hand
            // that same object to every consumer for the container's lifetime. Anything that
            // changes a list's state is seen by every component holding it. Removing
            // SingleInstance would give each consumer a separate, unsynchronised copy.
            builder.RegisterType<ProductList>().SingleInstance();
            builder.RegisterType<OfferItemList>().SingleInstance();
            builder.RegisterType<BillList>().SingleInstance();
            builder.RegisterType<ClientList>().SingleInstance();
            builder.RegisterType<PaymentList>().SingleInstance();
            builder.RegisterType<SpecificationList>().SingleInstance();
            builder.RegisterType<ClientOrderList>().SingleInstance();

#endregion

#region Views

            // Registered as their own type with no lifetime, so each resolve builds a new view. A
            // window or control resolved twice gives two independent objects. Its constructor
            // dependencies are filled from the registrations in this module.
            builder.RegisterType<MainView>();
            builder.RegisterType<DocumentEditorView>();
            builder.RegisterType<PaymentEditorView>();
            builder.RegisterType<PaymentBrowserView>();
            builder.RegisterType<DocumentsBrowserView>();
            builder.RegisterType<ProductEditorView>();
            builder.RegisterType<ChangeCalculateView>();
            builder.RegisterType<PrintPreviewView>();
            builder.RegisterType<ExportDetailsView>();
            builder.RegisterType<UserEditView>();
            builder.RegisterType<OfferItemEditorView>();
            builder.RegisterType<FirstLogin>();
            builder.RegisterType<LoginView>();
            builder.RegisterType<UsersManageView>();
            builder.RegisterType<ChooserView>();
            builder.RegisterType<ContractorEditorView>();
            builder.RegisterType<PrintOptionsView>();
            builder.RegisterType<BackupOptionsView>();
            builder.RegisterType<ImportOptionsView>();
            builder.RegisterType<RoleEditorView>();
            builder.RegisterType<ConfigurationEditorView>();
            builder.RegisterType<ContractorImportView>();
            builder.RegisterType<OfferImportView>();
            builder.RegisterType<DocumentsSummaryView>();
            builder.RegisterType<DocumentExportParametersView>();
            builder.RegisterType<ImportDocumentEditorView>();
            builder.RegisterType<AdjustDataColumnsView>();
            builder.RegisterType<DocumentTypeChooserView>();
            builder.RegisterType<CategoryEditView>();
            builder.RegisterType<InsertTextView>();
            builder.RegisterType<ProductImportView>();
            builder.RegisterType<PositionCompare>();
            builder.RegisterType<MonthPickerView>();
            builder.RegisterType<ContractorsControl>();
            builder.RegisterType<OffersControl>();
            builder.RegisterType<BillControl>();
            builder.RegisterType<PaymentsControl>();
            builder.RegisterType<ProductControl>();
            builder.RegisterType<SpecificationControl>();
            builder.RegisterType<ClientOrderControl>();

#endregion

#region View Models

            // View models follow the same per-resolve lifetime. A view and its view model resolved
            // separately do not share an instance through the container. Any pairing depends on
            // how the consumer resolves them.
            builder.RegisterType<MainViewModel>();
            builder.RegisterType<ContractorsControlViewModel>();
            builder.RegisterType<OffersControlViewModel>();
            builder.RegisterType<BillControlViewModel>();
            builder.RegisterType<PaymentsControlViewModel>();
            builder.RegisterType<PaymentEditorViewModel>();
            builder.RegisterType<PaymentBrowserViewModel>();
            builder.RegisterType<DocumentsBrowserViewModel>();
            builder.RegisterType<ProductEditorViewModel>();
            builder.RegisterType<ProductControlViewModel>();
            builder.RegisterType<ChangeCalculateViewModel>();
            builder.RegisterType<PrintPreviewViewModel>();
            builder.RegisterType<ExportDetailsViewModel>();
            builder.RegisterType<UserEditViewModel>();
            builder.RegisterType<UsersManageViewModel>();
            builder.RegisterType<OfferItemEditorViewModel>();
            builder.RegisterType<RoleEditorViewModel>();
            builder.RegisterType<ChooserView>();
            builder.RegisterType<LoginViewModel>();
            builder.RegisterType<ContractorEditorViewModel>();
            builder.RegisterType<ImportOptionsViewModel>();
            builder.RegisterType<ConfigurationEditorViewModel>();
            builder.RegisterType<ContractorImportViewModel>();
            builder.RegisterType<DocumentEditorViewModel>();
            builder.RegisterType<PrintOptionsViewModel>();
            builder.RegisterType<OfferImportViewModel>();
            builder.RegisterType<ChooserViewModel>();
            builder.RegisterType<DocumentsSummaryViewModel>();
            builder.RegisterType<DocumentExportParametersViewModel>();
            builder.RegisterType<ImportDocumentEditorViewModel>();
            builder.RegisterType<AdjustDataColumnsViewModel>();
            builder.RegisterType<DocumentTypeChooserViewModel>();
            builder.RegisterType<SpecificationControlViewModel>();
            builder.RegisterType<ClientOrderControlViewModel>();
            builder.RegisterType<CategoryEditViewModel>();
            builder.RegisterType<ProductImportViewModel>();
            builder.RegisterType<PositionCompareViewModel>();

#endregion

#region Top-level views creator

            // All eight types share the MainTabItem service. A constructor taking
            // IEnumerable<MainTabItem> receives one new instance of each, in this order, from
            // TopTabItem to ClientOrderTabItem. Resolving MainTabItem alone returns only the last
            // one, ClientOrderTabItem. Reordering these lines changes the order any enumerating
            // consumer sees.
            builder.RegisterType<TopTabItem>().As<MainTabItem>();
            builder.RegisterType<ContractorClientTabItem>().As<MainTabItem>();
            builder.RegisterType<BillTabItem>().As<MainTabItem>();
            builder.RegisterType<OfferItemTabItem>().As<MainTabItem>();
            builder.RegisterType<PaymentTabItem>().As<MainTabItem>();
            builder.RegisterType<ProductTabItem>().As<MainTabItem>();
            builder.RegisterType<SpecificationTabItem>().As<MainTabItem>();
            builder.RegisterType<ClientOrderTabItem>().As<MainTabItem>();

#endregion

#region Export objects
            // The builder and helper types here are resolvable only as themselves, apart from
            // BrowserCellsFormatter, which is reachable only through IBrowserCellsFormatter.
            builder.RegisterType<PdfDocumentFromBrowserContentBuilder>();
            builder.RegisterType<ExcelDocumentFromBrowserContentBuilder>();
            builder.RegisterType<BrowserCellsFormatter>().As<IBrowserCellsFormatter>();
            builder.RegisterType<ExportHelper>();
            builder.RegisterType<ExportFormatted>();
            builder.RegisterType<ExcelPurifier>();
#endregion
            // RegisterInstance captures the object that DatabaseFunc.SessionFactory returns when
            // this line runs. Every consumer of ISessionFactory then gets that same object, and
            // later changes to the static property are not picked up. If the property is null at
            // this point, Autofac rejects the registration. SingleInstance adds nothing beyond the
            // shared instance that RegisterInstance already gives.
            builder.RegisterInstance(DatabaseFunc.SessionFactory).As<ISessionFactory>().SingleInstance();
            builder.RegisterType<ImportContractors>();
            builder.RegisterType<ImportDocuments>();
            builder.RegisterType<ImportOfferItems>();
            builder.RegisterType<ImportProducts>();
            builder.RegisterType<PlantAdditionalFilter>();
            // The interface is qualified with its InnerClasses namespace in the code, so the name
            // must keep resolving to that type if other imported namespaces change.
            builder.RegisterType<ApplicationVersion>().As<InnerClasses.IApplicationVersion>();
            // Registering a type As itself gives the same result as a plain RegisterType: it can
            // be resolved only by its concrete type.
            builder.RegisterType<BackupCreator>().As<BackupCreator>();
            builder.RegisterType<ContractorsImportFromExcel>();
            builder.RegisterType<OfferImportFromExcel>();
            builder.RegisterType<TopMenuCreator>();
            builder.RegisterType<AdditionalOfferItemAction>();
            builder.RegisterType<AdditionalDocumentAction>();
            builder.RegisterType<AdditionalViewAction>();
            // The eleven access-rights groups share IAccessRightsGroup. A constructor taking
            // IEnumerable<IAccessRightsGroup> gets all of them in this order, while a single
            // IAccessRightsGroup resolve yields ClientOrderAccessRights, the last registered. A
            // new group becomes part of that collection simply by being registered here with the
            // same As.
            builder.RegisterType<BillAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<ClientsAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<LabelsAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<OffersAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<PaymentsAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<ProductAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<RolesAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<UserAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<MenuAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<SpecificationAccessRights>().As<IAccessRightsGroup>();
            builder.RegisterType<ClientOrderAccessRights>().As<IAccessRightsGroup>();
            // The fourteen menu items are collected under TopMenuItem in the same way. An
            // enumerating consumer sees them in this order, from CompanyDataMenuItem to
            // ExportOfferToXmlMenuItem, and a single resolve returns ExportOfferToXmlMenuItem.
            builder.RegisterType<CompanyDataMenuItem>().As<TopMenuItem>();
            builder.RegisterType<CreateBackupMenuItem>().As<TopMenuItem>();
            builder.RegisterType<ImportBackupMenuItem>().As<TopMenuItem>();
            builder.RegisterType<ImportContractorsMenuItem>().As<TopMenuItem>();
            builder.RegisterType<LogoutMenuItem>().As<TopMenuItem>();
            builder.RegisterType<ProgramConfigurationMenuItem>().As<TopMenuItem>();
            builder.RegisterType<UserManagementMenuItem>().As<TopMenuItem>();
            builder.RegisterType<ImportOfferMenuItem>().As<TopMenuItem>();
            builder.RegisterType<SummaryOfDocuments>().As<TopMenuItem>();
            builder.RegisterType<CheckPrintingDocuments>().As<TopMenuItem>();
            builder.RegisterType<ImportDocumentFromExcelMenuItem>().As<TopMenuItem>();
            builder.RegisterType<CategoriesMenuItem>().As<TopMenuItem>();
            builder.RegisterType<ImportProductFromExcelMenuItem>().As<TopMenuItem>();
            builder.RegisterType<ExportOfferToXmlMenuItem>().As<TopMenuItem>();
            // PrintGeneratorFactory is registered as itself, and the generators below are
            // registered under IPrintGenerator, so an IEnumerable<IPrintGenerator> parameter would
            // bring all nine registered generator instances.
            builder.RegisterType<PrintGeneratorFactory>();
            // Order matters for the IPrintGenerator collection. A single IPrintGenerator resolve
            // gets ClientOrderMissingPrintGenerator, the last line of this group.
            builder.RegisterType<BillPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<BillCorrectionPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<ProFormaBillPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<PaymentPrintGenerator>().As<IPrintGenerator>();
            // This lambda registration adds a second PaymentPrintGenerator to the collection,
            // built with the WithDocument subtype. The registration above builds its instance
            // through Autofac's constructor selection instead. The lambda calls the constructor
            // directly, so this instance gets no other container-supplied arguments. It still runs
            // once per resolve because no lifetime is set.
            builder.Register(c => new PaymentPrintGenerator(Enumerations.PaymentSubtypes.WithDocument)).As<IPrintGenerator>();
            builder.RegisterType<WithdrawalPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<SpecificationPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<ClientOrderPrintGenerator>().As<IPrintGenerator>();
            builder.RegisterType<ClientOrderMissingPrintGenerator>().As<IPrintGenerator>();
            // DocumentEditorFactory is resolvable as itself. The seven IDocumentEditorProperties
            // implementations that follow form one collection in this order, and a single resolve
            // returns CorrectionEditorProperties.
            builder.RegisterType<DocumentEditorFactory>();
            builder.RegisterType<BillEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<ProFormaBillEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<SpecificationEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<ClientOrderEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<ClientOrderMissingEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<CorrectionBillEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<CorrectionEditorProperties>().As<IDocumentEditorProperties>();
            builder.RegisterType<ExcelDocumentBuilder>();
            builder.RegisterType<UpdateClientService>();
            // The remaining helpers are registered as their own types with per-resolve lifetime,
            // so each consumer that asks for one gets a new instance.
            builder.RegisterType<CategoriesFilterControl>();


        }
    }
}
