/*
 * Applies a document's effect on stock and checks it before it is applied. VerifyAction runs the
 * user-facing checks in order: the stocktaking revert ban, positions with no stock, stock going
 * below zero, and offer generation. The first refusal returns false. SaveAction works inside the
 * caller's NHibernate session: it first undoes a PZ's source-document effect, then creates or
 * reactivates offer items and their stock rows for incoming positions, then adds each position's
 * quantity times its stock change factor to the matching stock. For a stocktaking document it also
 * builds internal RW and PW documents covering the gap between counted and recorded stock.
 * NotifyAboutChanges, called after every stock change, publishes stock edits and opens those
 * derived documents in editors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalteNix.Addax.Config;
using CalteNix.Addax.Database;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Views;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.Stocks.Entities;
using CalteNix.Addax.Service;
using CalteNix.Addax.Tools;
using CalteNix.Addax.InnerClasses;
using NHibernate;
using CalteNix.Addax.Documents.Views.ViewModels;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Users;
using CalteNix.Addax.Additional;

namespace CalteNix.Addax.Plus.Stocks.Database
{
    public class AdditionalDocumentActionStock : AdditionalDocumentAction
    {
        private IStockService stockService;
        private IStockDao stockDao;
        private IOfferItemDao offerItemDao;
        private DocumentEditorFactory documentEditorFactory;
        /// <summary>
        /// Reloaded from the database during stocktaking; its Items are the full set of stock rows
        /// compared against the count.
        /// </summary>
        private StockList stockList;
        private ICounterService counterService;
        /// <summary>
        /// Holds a shared list of deferred actions; this class replaces the list at construction
        /// and drains it after a stocktaking document's derived documents are shown.
        /// </summary>
        private AdditionalOfferItemAction additionalOfferItemAction;
        /// <summary>
        /// Used with the session to take and advance numbers for the derived RW and PW documents,
        /// whereas counterService supplies the number used in offer serials when a document has
        /// none yet.
        /// </summary>
        private ICounterDao counterDao;
        private IRegistryItemDao registryItemDao;

        public AdditionalDocumentActionStock(IStockService stockService, 
            IStockDao stockDao,
            IOfferItemService offerService, 
            DocumentEditorFactory documentEditorFactory, 
            StockList stockList,
            ICounterService counterService,
            ICounterDao counterDao,
            IOfferItemDao offerItemDao,
            IRegistryItemDao registryItemDao,
            AdditionalOfferItemAction additionalOfferItemAction)
        {
            this.stockService = stockService;
            this.stockDao = stockDao;
            this.offerItemDao = offerItemDao;
            this.documentEditorFactory = documentEditorFactory;
            this.stockList = stockList;
            this.counterService = counterService;
            this.additionalOfferItemAction = additionalOfferItemAction;
            // Replacing the list drops any actions queued before this object was built; from then
            // on NotifyAboutChanges runs and removes them.
            this.additionalOfferItemAction.AfterSaveActions = new List<Action>();
            this.counterDao = counterDao;
            this.registryItemDao = registryItemDao;
        }

        public override void BeforeSaveAction(Document document)
        {
            base.BeforeSaveAction(document);
            //Nothing to do
        }

        public override void SaveAction(Document document, ISession session)
        {
            // Recomputed on every save, before the stock-time check, so the total follows the
            // current positions even when the document has no stock effect.
            document.TotalPurchaseValue = document.Positions.Sum(pos => pos.TotalPurchaseValue);

            // Without a stock modification time the save only refreshes the total: no offer items,
            // stock changes or registry entries are made.
            if (document.StockModificationTime.HasValue)
            {
                // For a PZ whose source document already changed stock, the source quantities are
                // taken back before this document's own are added.
                if (document.DocumentType == (short)DocumentTypes.PZ && document.SourceDocument.StockModificationTime.HasValue)
                {
                    RevertSourceDocumentStockActions(document.SourceDocument, session);
                }
                // Must run before the loop below: it sets OfferItemId on generated positions, and
                // only positions with an OfferItemId reach the stock update.
                GenerateOfferItemsForPositions(document, session);
                foreach (DocumentPosition position in document.Positions.Where(doc => doc.OfferItemId.HasValue))
                {
                    Stock stock = stockDao.GetStockByOfferId(position.OfferItemId ?? 0, session);
                    // A position whose offer item has no stock row loses its link, so
                    // NotifyAboutChanges no longer publishes a stock for it.
                    if (stock == null)
                    {
                        position.OfferItemId = null;
                        continue;
                    }
                    // StockChangeFactor carries the direction: quantity 5 with factor -1 turns
                    // stock 12 into 7, and with factor 1 into 17.
                    stock.Quantity += position.Quantity * position.StockChangeFactor;

                    stock.ModificationTime = DateTime.Now;
                    // StockAfter keeps the level reached once this position is applied.
                    position.StockAfter = stock.Quantity;
                    stockDao.SaveStock(stock, session);

                    //Dodaj pozycję do rejestru wstecznej sledowalności tylko dla przyjęcia roślin
                    if (position.StockChangeFactor > 0)
                    {
                        // The configuration switch widens registration from plant products to
                        // every product; stock.OfferItem.Product is read only when the switch is
                        // off.
                        if ((bool)Configuration.Root["RegistryConfiguration"]["AddRegistryItemsForAllProducts"].GetValue() ||
                            stock.OfferItem.Product.IsPlant > 0)
                        {
                            // Each registry entry links the updated stock row to the position that
                            // brought the goods in.
                            var registryItem = new RegistryItem();
                            registryItem.Stock = stock;
                            registryItem.DocumentPosition = position;
                            registryItemDao.SaveRegistryItem(registryItem, session);
                        }
                    }
                }
                // Runs last, after the loop above has applied the count document's own positions
                // to stock.
                if (document.DocumentType == (short)DocumentTypes.SpisZNatury)
                {
                    HandleStocktakingActions(document, session);
                }
            }
        }

        /// <summary>
        /// Wygeneruj elementy oferty dla wszystkich pozycji na zasadzie zależnej
        /// od wybranych elementów konfiguracji. Generowanie jest możliwe tylko dla pierwszej
        /// pozycji zwiększającej stan magazynowy.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="session"></param>
        private void GenerateOfferItemsForPositions(Document document, ISession session)
        {
            // Generation applies only when the first position adds stock; a document opening with
            // an outgoing position gets no offer items, whatever its later positions are. Either
            // configuration flag enables it.
            if (document.Positions.Count > 0 &&
                document.Positions[0].StockChangeFactor > 0 &&
                (((bool)Configuration.Root["OfferItems"]["GenerateOfferPlants"].GetValue()
                || (bool)Configuration.Root["OfferItems"]["GenerateOfferAll"].GetValue())))
            {
                List<DocumentPosition> positions;
                // Plants-only mode is GenerateOfferPlants on with GenerateOfferAll off; any other
                // enabled combination takes every position that has a product.
                if ((bool)Configuration.Root["OfferItems"]["GenerateOfferPlants"].GetValue() &&
                    !(bool)Configuration.Root["OfferItems"]["GenerateOfferAll"].GetValue())
                {
                    positions = document.Positions.Where(pos => pos.Product != null && pos.Product.IsPlant > 0).ToList();
                }
                else
                {
                    positions = document.Positions.Where(pos => pos.Product != null).ToList();
                }
                foreach (DocumentPosition docPos in positions)
                {
                    IList<OfferItem> currentItems = offerItemDao.GetOfferItemByPlant(docPos.Product, session);
                    // The serial is PositionNumber, "/", then the document number, so position 3
                    // on document number X gives "3/X"; before a number exists the next counter
                    // value for the type and subtype is used.
                    String positionSerialNumber = docPos.PositionNumber + "/";
                    if( document.DocumentNumber != null)
                        positionSerialNumber += document.DocumentNumber;
                    else
                        positionSerialNumber += counterService.GetNextDocumentNumber((CalteNix.Addax.Enumerations.DocumentTypes) document.DocumentType, document.DocumentSubtype);
                    // Matching on serial and product lets a repeated save of the same document
                    // find the offer item created the first time instead of making another.
                    OfferItem sourceItem = currentItems.FirstOrDefault(ofit => ofit.SerialNumber == positionSerialNumber && ofit.Product.Id == docPos.Product.Id);
                    if (sourceItem == null)
                    {
                        sourceItem = new OfferItem();
                        sourceItem.Product = docPos.Product;
                        sourceItem.OfferCode = docPos.PositionCode;
                        // Only the price matching the gross or net mode is copied from the
                        // position, and RecalculateRetailPrices then runs on the item.
                        if (ApplicationContext.UseGrossValues)
                        {
                            sourceItem.RetailGrossPrice = docPos.GrossPrice;
                            OfferItemHelper.RecalculateRetailPrices(sourceItem);
                        }
                        else
                        {
                            sourceItem.RetailPrice = docPos.Price;
                            OfferItemHelper.RecalculateRetailPrices(sourceItem);
                        }
                        sourceItem.SerialNumber = positionSerialNumber;
                        // Source country comes from the printing configuration, not from the
                        // position.
                        sourceItem.SourceCountry = Configuration.Root["Printing"]["DefaultSourceCountrySymbol"].SimpleValue;
                        sourceItem.Size = docPos.Size;
                        sourceItem.Container = docPos.Container;
                        sourceItem.FiscalName = docPos.FiscalName;
                        sourceItem.ActivityStatus = OfferActiveTypes.Active;
                        sourceItem.ActiveStatus = (short)OfferActiveTypes.Active;
                        
                        // The offer item is saved before the stock row that references it; the
                        // stock starts at zero, so the quantity SaveAction adds becomes its whole
                        // level.
                        offerItemDao.SaveOfferItem(sourceItem, session);
                        Stock newStackForOffer = new Stock { Quantity = decimal.Zero, OfferItem = sourceItem, ModificationTime = DateTime.Now, ActiveStatus = (short) OfferActiveTypes.Active };
                        session.Save(newStackForOffer);
                        docPos.Stock = newStackForOffer;
                        // Listeners are told of a new offer item here, whereas the reactivation
                        // path below publishes an edit.
                        UpdatesNotifier.PublishAdd<OfferItem>(sourceItem);
                        
                    }
                    else
                    {
                        // An inactive existing item is reactivated and given a fresh zero stock
                        // row instead of reusing an earlier one.
                        if (sourceItem.ActivityStatus != OfferActiveTypes.Active)
                        {
                            sourceItem.ActivityStatus = OfferActiveTypes.Active;

                            offerItemDao.SaveOfferItem(sourceItem, session);
                            Stock newStackForOffer = new Stock { Quantity = decimal.Zero, OfferItem = sourceItem, ModificationTime = DateTime.Now, ActiveStatus = (short)OfferActiveTypes.Active };
                            session.Save(newStackForOffer);
                            docPos.Stock = newStackForOffer;
                            UpdatesNotifier.PublishEdit(sourceItem);
                        }
                        else
                        {
                            // An already active item keeps its stock, looked up through the stock
                            // service rather than through the session passed in.
                            docPos.Stock = stockService.GetStockByOfferId((ulong) sourceItem.Id);
                        }
                    }
                    // Setting the id on every path is what lets SaveAction's stock loop pick this
                    // position up.
                    docPos.OfferItemId = sourceItem.Id;
                }
            }
        }

        /// <summary>
        /// Wycofanie skutku magazynowego dokumentu źródłowego.
        /// </summary>
        /// <param name="sourceDocument"></param>
        /// <param name="session"></param>
        private void RevertSourceDocumentStockActions(Document sourceDocument, ISession session)
        {
            // Clearing the time marks the source as having no stock effect, so the check before
            // the call skips it on a later save.
            sourceDocument.StockModificationTime = null;
            foreach (DocumentPosition position in sourceDocument.Positions.Where(doc => doc.OfferItemId.HasValue))
            {
                Stock stock = stockDao.GetStockByOfferId(position.OfferItemId.GetValueOrDefault(), session);
                // The effect is inverted: a receipt of 10 with factor 1 takes 10 off the stock.
                stock.Quantity += position.Quantity * position.StockChangeFactor * -1;
                position.StockAfter = decimal.Zero;
                stockDao.SaveStock(stock, session);
            }
            // The source document is updated in the same session so its cleared time and zeroed
            // StockAfter values persist with this save.
            session.Update(sourceDocument);
        }

        /// <summary>
        /// Utworzenie dokumentów stockowych Na rozchód wewnętrzny i Przyjęcie stanu
        /// na podstawie dokumentu stanu magazynowego. Dodatkowo utworzenie pozycji stanu
        /// magazynowego, które całkowicie zniknęły w spisie.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="session"></param>
        private void HandleStocktakingActions(Document document, ISession session)
        {
            // The PW reception document collects surpluses, meaning items counted above, or
            // recorded below, the expected level.
            Document receptionDocument = new Document
            {
                SaleTime = DateTime.Now,
                CreationTime = DateTime.Now,
                User = ApplicationContext.CurrentUser,
                Positions = new ObservableCollection<DocumentPosition>(),
                Documents = new List<Document>(),
                ReceiverContractor = null,
                SourceContractor = PersonalData.OwnerContractor
            };
            receptionDocument.DocumentType = (short)CalteNix.Addax.Enumerations.DocumentTypes.PW;
            receptionDocument.DocumentSubtype = (byte)DocumentSubtypes.None;
            //Create PaymentsValue
            receptionDocument.PaymentsValues = new List<PossiblePaymentValue>
                                        {
                                            new PossiblePaymentValue()
                                            {
                                                // Both derived documents carry one internal payment
                                                // value owned by the document itself.
                                                PaymentType =PaymentTypes.Internal, 
                                                DisplayName=EnumHelper.GetEnumDisplayString(PaymentTypes.Internal,ApplicationContext.CurrentCulture),
                                                OwningDocument=receptionDocument
                                            }
                                        };

            // Position numbers in each derived document start at 1 and advance only when a
            // position is added.
            int receptionDocumentIndex = 1;

            // The RW usage document collects shortfalls, meaning recorded stock that the count
            // does not show.
            Document usageDocument = new Document
            {
                SaleTime = DateTime.Now,
                CreationTime = DateTime.Now,
                User = ApplicationContext.CurrentUser,
                Positions = new ObservableCollection<DocumentPosition>(),
                Documents = new List<Document>(),
                ReceiverContractor = null,
                SourceContractor = PersonalData.OwnerContractor
            };
            usageDocument.DocumentType = (short)CalteNix.Addax.Enumerations.DocumentTypes.RW;
            usageDocument.DocumentSubtype = (byte)DocumentSubtypes.None;
            //Create PaymentsValue
            usageDocument.PaymentsValues = new List<PossiblePaymentValue>
                                        {
                                            new PossiblePaymentValue()
                                            {
                                                PaymentType =PaymentTypes.Internal, 
                                                DisplayName=EnumHelper.GetEnumDisplayString(PaymentTypes.Internal,ApplicationContext.CurrentCulture),
                                                OwningDocument=usageDocument
                                            }
                                        };

            int usageDocumentIndex = 1;
            // The full stock list is reloaded so every stock row is compared, including rows with
            // no position in the count.
            stockList.FetchStocksFromDb();
            foreach (Stock stockItem in stockList.Items)
            {
                // The first matching position becomes the carrier for the merged count of all
                // positions on the same offer item.
                DocumentPosition positionForOffer = document.Positions.FirstOrDefault(po => po.OfferItemId == stockItem.OfferItem.Id);
                if (positionForOffer != null)
                {
                    var positionsForOffer = document.Positions.Where(po => po.OfferItemId == stockItem.OfferItem.Id).ToList();
                    decimal quantity = positionsForOffer.Sum(pos => pos.Quantity);
                    // Purchase prices are quantity-weighted averages: 2 at 10 and 3 at 15 give
                    // quantity 5 and price (20 + 45) / 5 = 13.
                    decimal purchasePrice = positionsForOffer.Sum(pos => pos.Quantity * pos.PurchasePrice) / quantity;
                    decimal purchaseGrossPrice = positionsForOffer.Sum(pos => pos.Quantity * pos.PurchaseGrossPrice) / quantity;

                    // The merge is written into the stocktaking document's first matching
                    // position; any other positions on the same item keep their own values.
                    positionForOffer.Quantity = quantity;
                    positionForOffer.PurchasePrice = purchasePrice;
                    positionForOffer.PurchaseGrossPrice = purchaseGrossPrice;
                }
                // An item absent from the count is treated as counted zero. Positive stock is
                // written off in full on RW, negative stock is raised to zero on PW, and zero
                // stock produces nothing.
                if (positionForOffer == null)
                {
                    if (stockItem.Quantity > decimal.Zero)
                    {
                        DocumentPosition removalPosition = CreateDocumentPosition(stockItem, usageDocument,
                                                                                  usageDocumentIndex);
                        removalPosition.StockChangeFactor = -1;
                        removalPosition.StockAfter = decimal.Zero;
                        removalPosition.Quantity = stockItem.Quantity;
                        usageDocumentIndex++;
                        usageDocument.Positions.Add(removalPosition);
                    }
                    if (stockItem.Quantity < decimal.Zero)
                    {
                        DocumentPosition addPosition = CreateDocumentPosition(stockItem, receptionDocument,
                                                                              receptionDocumentIndex);
                        addPosition.StockChangeFactor = 1;
                        addPosition.StockAfter = decimal.Zero;
                        // Negated so the position quantity is positive: stock -4 gives a reception
                        // of 4.
                        addPosition.Quantity = -stockItem.Quantity;
                        receptionDocumentIndex++;
                        receptionDocument.Positions.Add(addPosition);
                    }
                }
                else
                {
                    // A counted item is compared with its recorded level. Counted 8 against stock
                    // 5 gives a PW of 3 with StockAfter 8, counted 5 against 8 gives an RW of 3
                    // with StockAfter 5, and equal values give no position.
                    if (positionForOffer.Quantity > stockItem.Quantity)
                    {
                        DocumentPosition addPosition = CreateDocumentPosition(stockItem, receptionDocument,
                                                                              receptionDocumentIndex);
                        addPosition.StockAfter = positionForOffer.Quantity;
                        addPosition.StockChangeFactor = 1;
                        addPosition.Quantity = positionForOffer.Quantity - stockItem.Quantity;
                        // Derived positions take the averaged purchase prices from the count,
                        // while sale prices come from the offer item through
                        // CreateDocumentPosition.
                        addPosition.PurchasePrice = positionForOffer.PurchasePrice;
                        addPosition.PurchaseGrossPrice = positionForOffer.PurchaseGrossPrice;
                        receptionDocumentIndex++;
                        receptionDocument.Positions.Add(addPosition);
                    }
                    if (positionForOffer.Quantity < stockItem.Quantity)
                    {
                        DocumentPosition removalPosition = CreateDocumentPosition(stockItem, usageDocument, usageDocumentIndex);
                        removalPosition.StockChangeFactor = -1;
                        removalPosition.StockAfter = positionForOffer.Quantity;
                        removalPosition.Quantity = stockItem.Quantity - positionForOffer.Quantity;
                        removalPosition.PurchasePrice = positionForOffer.PurchasePrice;
                        removalPosition.PurchaseGrossPrice = positionForOffer.PurchaseGrossPrice;
                        usageDocumentIndex++;
                        usageDocument.Positions.Add(removalPosition);
                    }
                }
            }
            // A derived document is numbered, linked and saved only when it has positions, so no
            // counter value is used up for an empty one. Its stock effect is not applied here;
            // NotifyAboutChanges opens it in an editor flagged to perform it.
            if (usageDocument.Positions.Count > 0)
            {
                usageDocument.DocumentNumber = counterDao.GetNextDocumentNumberAndMove(CalteNix.Addax.Enumerations.DocumentTypes.RW, DocumentSubtypes.None, session);
                usageDocument.SourceDocument = document;
                // NotifyAboutChanges walks this Documents list to open the derived documents.
                document.Documents.Add(usageDocument);
                session.Save(usageDocument);
            }
            if (receptionDocument.Positions.Count > 0)
            {
                receptionDocument.DocumentNumber = counterDao.GetNextDocumentNumberAndMove(CalteNix.Addax.Enumerations.DocumentTypes.PW, DocumentSubtypes.None, session);
                receptionDocument.SourceDocument = document;
                document.Documents.Add(receptionDocument);
                session.Save(receptionDocument);
            }
        }

        /// <summary>
        /// Copies the offer item's descriptive and sale-price data into a new position. Quantity,
        /// StockChangeFactor, StockAfter and purchase prices are left for the caller.
        /// stockItem.OfferItem and its Product are both dereferenced.
        /// </summary>
        public static DocumentPosition CreateDocumentPosition(Stock stockItem, Document consumptionDocument, int positionNumberUsed)
        {
            return new DocumentPosition()
                        {
                            OfferItemId = stockItem.OfferItem.Id,
                            Container = stockItem.OfferItem.Container,
                            Size = stockItem.OfferItem.Size,
                            Document = consumptionDocument,
                            GrossPrice = stockItem.OfferItem.RetailGrossPrice,
                            MeasureUnit = stockItem.OfferItem.Product.SaleMeasureUnit,
                            Pkwiu = stockItem.OfferItem.Product.PKWIU,
                            Price = stockItem.OfferItem.RetailPrice,
                            PositionName = stockItem.OfferItem.ProductName,
                            PositionCode = stockItem.OfferItem.OfferCode,
                            VatRate = stockItem.OfferItem.Product.VatRate,
                            SerialNumber = stockItem.OfferItem.SerialNumber,
                            SourceCountry = stockItem.OfferItem.SourceCountry,
                            PositionNumber = positionNumberUsed,
                            Stock = stockItem,
                            Product = stockItem.OfferItem.Product
                        };
        }

        public override void PerformStockAction(Document document)
        {
            // The service applies the change, and notifications follow so listeners see the
            // updated stock.
            stockService.PerformStockAction(document);
            NotifyAboutChanges(document);
        }

        public override void AfterSaveAction(Document document)
        {
            // Only notifications are sent here, because the stock itself was changed in
            // SaveAction.
            NotifyAboutChanges(document);
        }

        /// <summary>
        /// Powiadomienie o zmianach wprowadzanych do bazy
        /// </summary>
        /// <param name="document"></param>
        private void NotifyAboutChanges(Document document)
        {
            // One stock lookup and one edit event per offer-linked position, so several positions
            // on the same offer item publish the same stock more than once.
            foreach (DocumentPosition position in document.Positions.Where(doc => doc.OfferItemId.HasValue))
            {
                UpdatesNotifier.PublishEdit(stockService.GetStockByOfferId(position.OfferItemId.GetValueOrDefault()));
            }
            // Only stocktaking documents open derived documents and drain the deferred action
            // list.
            if (document.DocumentType == (short)CalteNix.Addax.Enumerations.DocumentTypes.SpisZNatury)
            {
                //Notify about additional created documents
                IList<Document> addedDocuments = document.Documents;
                foreach (var addedDock in addedDocuments)
                {
                    // Each derived document is picked up by its counter number and reloaded by id
                    // through the editor's own document service. It has an id once saved in
                    // HandleStocktakingActions. The editor is then flagged to perform the stock
                    // action.
                    DocumentEditorView view = documentEditorFactory.GetViewForDocument(DocumentHelpers.GetCounterNumber(((CalteNix.Addax.Enumerations.DocumentTypes) addedDock.DocumentType), addedDock.DocumentSubtype));	
                    ((DocumentEditorViewModel) view.DataContext).SetEntityForEdit(((DocumentEditorViewModel)view.DataContext).UsedDocumentService.GetById(addedDock.Id.GetValueOrDefault()));
                    ((DocumentEditorViewModel) view.DataContext).PerformStockAction = true;
                    view.Show();
                }

                // Iterating over a copy lets each action be removed from the shared list as it
                // runs; an action that throws stays queued and stops the ones after it.
                foreach (Action item in additionalOfferItemAction.AfterSaveActions.ToList())
                {
                    item.Invoke();
                    additionalOfferItemAction.AfterSaveActions.Remove(item);
                }
            }
        }

        public override void RollbackStockAction(Document document)
        {
            // A document that never changed stock has nothing to roll back, so no service call or
            // notification happens.
            if(!document.StockModificationTime.HasValue) return;
            stockService.RollbackStockAction(document);
            NotifyAboutChanges(document);      
        }

        public override bool VerifyAction(Document document, bool revertAction = false)
        {
            // A document without a stock effect passes every check.
            if(!document.StockModificationTime.HasValue) return true;
            // Reverting is refused only for stocktaking documents; saving one still goes through
            // the checks below.
            if(document.DocumentType == (short)CalteNix.Addax.Enumerations.DocumentTypes.SpisZNatury && revertAction)
            {
                InteractionHelper.ShowWarningMessage("Nie można wycofać skutku magazynowego Spisu z Natury. Możliwe jest wycofanie utworzonych przez ten dokument dokumentów pochodnych: Rozchodu wewnętrznego i Przyjęcia nadwyżki.");
                return false;
            }
           
            if((bool) Configuration.Root["Notification"]["Stock"]["NotifyAboutLackInOffer"].GetValue())
            {
                // Missing-stock prompts appear when offer generation will not run for this
                // document: either its first position does not add stock, or both generation flags
                // are off.
                if((document.Positions.Count > 0 && document.Positions[0].StockChangeFactor <= 0) || (!(bool) Configuration.Root["OfferItems"]["GenerateOfferPlants"].GetValue()
                        && !(bool) Configuration.Root["OfferItems"]["GenerateOfferAll"].GetValue()))
                {
                    foreach (DocumentPosition position in document.Positions.Where(doc => doc.Stock == null))
                    {
                        // Each position without stock is asked about separately, and the first No
                        // stops verification.
                        if (
                            !InteractionHelper.ShowConfirmationQuestion("Produkt o nazwie:'" + position.PositionName + "' i cenie '" + position.Price +
                                                                        "' nie został odnaleziony w magazynie. Uniemożliwi to zmianę ilości w magazynie. Czy kontynuować?", InteractionHelper.ConfirmationType.YesNo))
                        {
                            return false;
                        }
                    }
                }
            }
            bool mayBecomeNegative = false;
            string products = string.Empty;
            // Stocktaking documents skip the negative check; their differences go into the derived
            // RW and PW documents built on save.
            if (document.DocumentType != (short)CalteNix.Addax.Enumerations.DocumentTypes.SpisZNatury)
            {
                foreach (DocumentPosition position in document.Positions.Where(doc => doc.Stock != null))
                {
                    if (revertAction)
                    {
                        // The stock is reloaded by id through the service rather than read from
                        // position.Stock directly.
                        Stock stockItem = stockService.GetStockById(position.Stock.Id.GetValueOrDefault());
                        // Reverting applies the opposite sign: with stock 3, reverting a receipt
                        // of 5 gives 3 - 5 = -2, so the item is listed.
                        if ((stockItem.Quantity + position.Quantity*position.StockChangeFactor*-1) < 0)
                        {
                            mayBecomeNegative = true;
                            products += "\n" + position.PositionName + " dostępne: " + stockItem.Quantity + " wymagane: " +
                                        position.Quantity;
                        }
                    }
                    else
                    {
                        Stock stockItem = stockService.GetStockById(position.Stock.Id.GetValueOrDefault());
                        // With stock 4, an issue of 6 with factor -1 gives 4 - 6 = -2, so the item
                        // is listed with 4 available and 6 required.
                        if ((stockItem.Quantity + position.Quantity*position.StockChangeFactor) < 0)
                        {
                            mayBecomeNegative = true;
                            products += "\n" + position.PositionName + " dostępne: " + stockItem.Quantity + " wymagane: " +
                                        position.Quantity;
                        }
                    }
                }
            }
            if (mayBecomeNegative)
            {
                // Negative stock is blocked outright when it is not allowed. When it is allowed, a
                // confirmation is asked only if the notification setting is on; otherwise the
                // document passes.
                if (!(bool)Configuration.Root["Stock"]["AllowNegativeStock"].GetValue())
                {
                    InteractionHelper.ShowWarningMessage("W wyniku zatwierdzenia tego dokumentu ilość w magazynie spadnie poniżej zera co jest niedopuszczalne." + products);
                    return false;
                }
                if ((bool)Configuration.Root["Notification"]["Stock"]["NotifyAboutNegativeStock"].GetValue())
                {
                    if (!InteractionHelper.ShowConfirmationQuestion("W wyniku zatwierdzenia tego dokumentu ilość przynajmniej jednego z produktów w magazynie spadnie poniżej zera. Czy kontynuować?" + products, InteractionHelper.ConfirmationType.YesNo))
                    {                        
                        return false;
                    }
                }
            }
            // The generation prompt uses the same conditions as GenerateOfferItemsForPositions and
            // is skipped when reverting.
            if ((((bool)Configuration.Root["OfferItems"]["GenerateOfferPlants"].GetValue()
                || (bool)Configuration.Root["OfferItems"]["GenerateOfferAll"].GetValue()))
                && !revertAction && document.Positions.Count > 0 && document.Positions[0].StockChangeFactor > 0)
            {
                if ((bool)Configuration.Root["OfferItems"]["GenerateOfferPlants"].GetValue() &&
                    !(bool)Configuration.Root["OfferItems"]["GenerateOfferAll"].GetValue())
                {
                    // Counts positions with plant products, the same filter the save uses in
                    // plants-only mode.
                    List<DocumentPosition> positions = document.Positions.Where(pos => pos.Product != null && pos.Product.IsPlant > 0).ToList();
                    String positionLabel = "Nowe elementy oferty zostaną wygenerowane dla " + positions.Count + " / " + document.Positions.Count + "pozycji dokumentu.";
                    if (positions.Count < document.Positions.Count)
                        positionLabel += "\nPozostałe pozycje nie są na podstawie roślin wprowadzonych do katalogu.";
                    positionLabel += "\nCzy kontynuować?";
                    if (!InteractionHelper.ShowConfirmationQuestion(positionLabel, InteractionHelper.ConfirmationType.YesNo))
                    {
                        return false;
                    }
                }
                else
                {
                    // This count is of positions that already carry an OfferItemId.
                    List<DocumentPosition> positions = document.Positions.Where(pos => pos.OfferItemId.HasValue).ToList();
                    String positionLabel = "Nowe elementy oferty zostaną wygenerowane dla " + positions.Count + " / " + document.Positions.Count + "pozycji dokumentu.";
                    if (positions.Count < document.Positions.Count)
                        positionLabel += "\nPozostałe pozycje nie są na podstawie produktów wprowadzonych do programu.";
                    positionLabel += "\nCzy kontynuować?";
                    if (!InteractionHelper.ShowConfirmationQuestion(positionLabel, InteractionHelper.ConfirmationType.YesNo))
                    {
                        return false;
                    } 
                }
            }
            // Reached only when no check refused the document.
            return true;
        }
    }
}
