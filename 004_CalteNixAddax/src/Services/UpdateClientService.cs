/*
 * Connects this client to a change-notification server over WCF basic HTTP. ServiceCallHelper
 * opens a new channel for each subscribe, unsubscribe or change report. It builds the server
 * address from the configured IP and the ServerServicePort constant. Failures are caught, and an
 * error message is shown at most once per 20 seconds through the WPF dispatcher.
 * UpdateClientService is the receiving side: on UpdatePerformed it reloads the changed entity
 * through the matching service and republishes it through UpdatesNotifier.
 * UpdateNotifyServiceClient is a ClientBase proxy that forwards each contract method to its
 * channel.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using log4net;
using CalteNix.Addax.Contractors.Database;
using CalteNix.Addax.Documents.Database;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Offers.Database;
using CalteNix.Addax.Products.Database;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Service;
using CalteNix.Addax.Users;
using CalteNix.AddaxServerApplication;
namespace CalteNix.Addax.Services
{
    public static class ServiceCallHelper
    {
        /// <summary>
        /// Registers a fixed localhost URI together with the client port and group constants, and
        /// returns the server's answer. Any exception leads to false.
        /// </summary>
        public static bool SubscribeForUpdates()
        {
            var wsbind = new BasicHttpBinding();

            var factory = new ChannelFactory<IUpdateNotifyService>(wsbind,
                new EndpointAddress("http://" + XmlConfiguration.get(Constants.ServerIp) + ":" + Constants.ServerServicePort + "/UpdateNotifyService"));

            IUpdateNotifyService service = null;
            try
            {
                service = factory.CreateChannel();

                var result = service.SubscribeForUpdates(new Uri("http://localhost/"), Constants.ClientServicePort, Constants.ClientGroupNumber);
                ((ICommunicationObject)service).Close();
                return result;
            }
            catch
            {
                // service is still null when CreateChannel itself threw, so there is nothing to
                // abort.
                if (service != null)
                {
                    ((ICommunicationObject)service).Abort();
                }
                // Shows the message only if the last one was more than 20 seconds ago. For
                // example, failures at 0 s and 15 s show one message, and a failure at 25 s shows
                // another. The MinValue start means the first failure always shows one.
                if (LastErrorTime < DateTime.Now.AddSeconds(-20))
                {
                    // Dispatcher.Invoke runs the message on the UI thread and blocks this thread
                    // until the delegate returns.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                        InteractionHelper.ShowErrorMessage("Nie udało się połączyć z serwer powiadamiającym. Sprawdź czy aplikacja na serwerze jest uruchomiona. Pozostali klienci nie będą świadomi wprowadzonych zmian.");
                    }));
                    LastErrorTime = DateTime.Now;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes the same call as SubscribeForUpdates but discards the result, and fails silently,
        /// with no message and no change to LastErrorTime.
        /// </summary>
        public static void UnsubscribeFromUpdates()
        {
            var wsbind = new BasicHttpBinding();
            var factory = new ChannelFactory<IUpdateNotifyService>(wsbind,
                new EndpointAddress("http://" + XmlConfiguration.get(Constants.ServerIp) + ":" + Constants.ServerServicePort + "/UpdateNotifyService"));
            IUpdateNotifyService service = null;
            try
            {
                service = factory.CreateChannel();

                service.UnsubscribeForUpdates(new Uri("http://localhost/"), Constants.ClientServicePort, Constants.ClientGroupNumber);
                ((ICommunicationObject)service).Close();

            }
            catch
            {
                if (service != null)
                {
                    ((ICommunicationObject)service).Abort();
                }
            }
        }
        /// <summary>
        /// Shared by subscribe and change-report failures, so a message from either one suppresses
        /// the other for the next 20 seconds.
        /// </summary>
        private static DateTime LastErrorTime = DateTime.MinValue;

        /// <summary>
        /// Logs under the UpdateClientService type, the same logger category as that class.
        /// </summary>
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(UpdateClientService));

        /// <summary>
        /// Returns at once, and the report runs on a thread-pool task, so the caller never waits on
        /// the network. Only EndpointNotFoundException leads to the throttled user message. Other
        /// exceptions are logged and the channel is aborted.
        /// </summary>
        public static void UpdatePerformed(EntityTypes entityType, ulong entityId, bool newCreated, bool deleted, bool wholeList)
        {
            Task.Factory.StartNew(() =>
            {
            var wsbind = new BasicHttpBinding();

                var factory = new ChannelFactory<IUpdateNotifyService>(wsbind,
                    new EndpointAddress("http://" + XmlConfiguration.get(Constants.ServerIp) + ":" + Constants.ServerServicePort + "/UpdateNotifyService"));

                IUpdateNotifyService service = null;
                try
                {
                    service = factory.CreateChannel();

                    service.UpdatePerformed(entityType, Constants.ClientGroupNumber, Constants.ClientServicePort, entityId, newCreated, deleted, wholeList);
                    ((ICommunicationObject) service).Close();
                }
                catch (EndpointNotFoundException)
                {
                    if (LastErrorTime < DateTime.Now.AddSeconds(-20))
                    {
                        // The task runs off the UI thread, so the message is sent through the
                        // application dispatcher.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => {
                            InteractionHelper.ShowErrorMessage("Nie udało się połączyć z serwer powiadamiającym. Sprawdź czy aplikacja na serwerze jest uruchomiona. Pozostali klienci nie będą świadomi wprowadzonych zmian.");
                        }));
                        LastErrorTime = DateTime.Now;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    if (service != null)
                    {
                        ((ICommunicationObject) service).Abort();
                    }
                }
            });
        }
    }

    public class UpdateClientService : IUpdateNotifyService
    {
        private static readonly ILog Log = log4net.LogManager.GetLogger(typeof(UpdateClientService));

        /// <summary>
        /// Builds concrete services over the shared DatabaseFunc.SessionFactory, so the class can
        /// be created with no arguments.
        /// </summary>
        public UpdateClientService()
        {
            this.contractorService = new ContractorService(DatabaseFunc.SessionFactory, new ContractorDao());
            this.documentService = new BillService(DatabaseFunc.SessionFactory, new PaymentDao(), new BaseDocumentsDao(), new CounterDao(), new AdditionalDocumentAction());
            this.offerItemService = new OfferItemService(DatabaseFunc.SessionFactory, new OfferItemDao(), new AdditionalOfferItemAction());
            this.productService = new ProductService(DatabaseFunc.SessionFactory, new ProductDao());
        }

        /// <summary>
        /// These four services are used only by UpdatePerformed, to reload changed entities by id.
        /// </summary>
        public UpdateClientService(IContractorService contractorService,
            IBillService documentService, IOfferItemService offerItemService, IProductService productService)
        {
            this.contractorService = contractorService;
            this.documentService = documentService;
            this.offerItemService = offerItemService;
            this.productService = productService;
        }

        private IContractorService contractorService;
        private IBillService documentService;
        private IOfferItemService offerItemService;
        private IProductService productService;

        public bool SubscribeForUpdates(Uri clientAddress, string port, int group)
        {
            return false;
        }

        public void UnsubscribeForUpdates(Uri clientAddress, string port, int group)
        {
        }

        /// <summary>
        /// The group and port arguments are not read here. A delete takes precedence over
        /// newOneCreated. Otherwise the entity is loaded by id and published as an add when
        /// newOneCreated is set, or else as an edit that carries wholeList. An EntityTypes value
        /// with no matching case publishes nothing.
        /// </summary>
        public void UpdatePerformed(EntityTypes entityChanged, int group, string port, ulong idOfEntity, bool newOneCreated, bool deleted, bool wholeList)
        {
            try {
                // A notice from the server is published locally only; it is not sent back.
                // Deletions publish a stub holding only the Id, since the row no longer exists to
                // load.
                switch (entityChanged)
                {
                    case EntityTypes.Contractor:
                        if (deleted)
                        {
                            UpdatesNotifier.PublishDeleted(new Contractor() { Id = idOfEntity }, false);
                        } else
                        {
                            var contractor = this.contractorService.GetContractorById(idOfEntity);
                            if (newOneCreated)
                                UpdatesNotifier.PublishAdd(contractor, false);
                            else
                            {
                                UpdatesNotifier.PublishEdit(contractor, false, wholeList);
                            }
                        }
                        break;
                    case EntityTypes.Document:
                        if (deleted)
                        {
                            UpdatesNotifier.PublishDeleted(new Document() { Id = idOfEntity }, false);
                        } else
                        {
                            var document = this.documentService.GetById(idOfEntity);
                            if (newOneCreated)
                                UpdatesNotifier.PublishAdd(document, false);
                            else
                            {
                                UpdatesNotifier.PublishEdit(document, false, wholeList);
                            }
                        }
                        break;
                    case EntityTypes.OfferItem:
                        if (deleted)
                        {
                            UpdatesNotifier.PublishDeleted(new OfferItem() { Id = idOfEntity }, false);
                        } else
                        {
                            var offerItem = this.offerItemService.GetOfferItemById(idOfEntity);
                            if (newOneCreated)
                                UpdatesNotifier.PublishAdd(offerItem, false);
                            else
                            {
                                UpdatesNotifier.PublishEdit(offerItem, false, wholeList);
                            }
                        }
                        break;
                    case EntityTypes.Product:
                        if (deleted)
                        {
                            UpdatesNotifier.PublishDeleted(new Product() { Id = idOfEntity }, false);
                        } else
                        {
                            var product = this.productService.GetProductById(idOfEntity);
                            if (newOneCreated)
                                UpdatesNotifier.PublishAdd(product, false);
                            else
                            {
                                UpdatesNotifier.PublishEdit(product, false, wholeList);
                            }
                        }
                        break;
                    // Deletions are always published. An add or edit is published only when the
                    // Plus module is loaded, and the stock is then read through
                    // ApplicationContext.StockService, not through an injected service.
                    case EntityTypes.Stock:

                        if (deleted)
                        {
                            UpdatesNotifier.PublishDeleted(new Entities.Stock() { Id = idOfEntity }, false);
                        }
                        else if (ApplicationContext.PlusModuleLoaded)
                        {
                            var stock = ApplicationContext.StockService.GetStockById(idOfEntity);
                            if (newOneCreated)
                                UpdatesNotifier.PublishAdd(stock, false);
                            else
                            {
                                UpdatesNotifier.PublishEdit(stock, false, wholeList);
                            }
                        }

                        break;
                }
            }
            catch (Exception exc)
            {
                // Any failure while loading or publishing is logged and swallowed, so the call
                // returns normally to the server.
                Log.Error(exc);
            }
        }
    }

    /// <summary>
    /// An alternative to the per-call ChannelFactory above: each method forwards to ClientBase's
    /// channel. The constructors choose the endpoint by configuration name, by endpoint
    /// description, or by binding plus address.
    /// </summary>
    public class UpdateNotifyServiceClient : ClientBase<IUpdateNotifyService>, IUpdateNotifyService
    {
        public UpdateNotifyServiceClient(string configurationName) : base(configurationName) { }
        public UpdateNotifyServiceClient(System.ServiceModel.Description.ServiceEndpoint binding) : base(binding) { }
        public UpdateNotifyServiceClient(System.ServiceModel.Channels.Binding binding, EndpointAddress address) : base(binding, address) { }

        public bool SubscribeForUpdates(Uri clientAddress, string port, int group)
        {
            return this.Channel.SubscribeForUpdates(clientAddress, port, group);
        }

        public void UnsubscribeForUpdates(Uri clientAddress, string port, int group)
        {
            this.Channel.UnsubscribeForUpdates(clientAddress, port, group);
        }

        public void UpdatePerformed(EntityTypes entityChanged, int group, string port, ulong idOfEntity, bool newOneCreated, bool deleted, bool wholeList)
        {
            this.Channel.UpdatePerformed(entityChanged, group, port, idOfEntity, newOneCreated, deleted, wholeList);
        }
    }
}
