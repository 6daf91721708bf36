/*
 * Keeps a stock record in step with each offer item as it is saved, batch-saved or deleted. An
 * active item gets a zero-quantity Stock row created, or its existing inactive row reactivated. An
 * inactive or deleted item has its Stock rows marked with ActiveStatus -1. Rows that still hold a
 * positive quantity are gathered into one list, which becomes a single internal-consumption
 * document writing those quantities off. Each change queues its notifier publish in
 * AfterSaveActions rather than publishing at once, and all writes go through the ISession the
 * caller passes in.
 */
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InnerClasses;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CalteNix.Addax.Plus.Stocks.Database
{
    class AdditionalOfferItemActionStock : AdditionalOfferItemAction
    {
        /// <summary>
        /// Used only to draw the next internal-consumption document number when a write-off
        /// document is built.
        /// </summary>
        private readonly ICounterDao counterDao;

        public AdditionalOfferItemActionStock(ICounterDao counterDao)
        {
            this.counterDao = counterDao;
        }

        /// <summary>
        /// The list starts empty and is filled by PerformAdditionalActions, so a document is
        /// created only when at least one stock with positive quantity was deactivated.
        /// </summary>
        public override void AdditionalSaveAction(OfferItem offerItem, ISession session)
        {
            var stockListToRemove = new List<Stock>();
            PerformAdditionalActions(offerItem, session, stockListToRemove);
            if (stockListToRemove.Count > 0)
                CreateDocumentFromStocks(stockListToRemove, session);
        }

        /// <summary>
        /// Adds to the caller's stockListToRemove instead of returning a list, so the batch path
        /// can collect write-offs from many items into one document.
        /// </summary>
        private void PerformAdditionalActions(OfferItem offerItem, ISession session, List<Stock> stockListToRemove)
        {
            if (offerItem.ActivityStatus == OfferActiveTypes.Active)
            {
                // A transient item has not been persisted yet, so a fresh active Stock with
                // quantity 0 is linked to it.
                if (offerItem.IsTransient) //nowa pozycja -> tworzę pozycję w magazynie
                {
                    var newStock = new Stock
                    {
                        Quantity = 0,
                        OfferItem = offerItem,
                        ModificationTime = DateTime.Now,
                        ActiveStatus = 1
                    };
                    session.Save(newStock);
                    // Flush sends the insert to the database now instead of waiting for the
                    // session to flush later.
                    session.Flush();
                    // The lambda captures newStock, and the publish runs only when
                    // AfterSaveActions is executed after the save.
                    AfterSaveActions.Add(() => UpdatesNotifier.PublishAdd<Stock>(newStock));
                }
                else //pozycja istniejąca -> edytuję pozycję w magazynie
                {
                    // SingleOrDefault yields null when no row matches, and NHibernate throws if
                    // more than one Stock is linked to the item.
                    Stock stockElementToUpdate = session.QueryOver<Stock>().JoinQueryOver<OfferItem>(st => st.OfferItem).
                        Where(oi => oi.Id == offerItem.Id).SingleOrDefault();
                    // A persisted item can still lack a Stock row, and it then gets one exactly as
                    // in the transient case.
                    if (stockElementToUpdate == null)
                    {
                        var newStock = new Stock
                        {
                            Quantity = 0,
                            OfferItem = offerItem,
                            ModificationTime = DateTime.Now,
                            ActiveStatus = 1
                        };
                        session.Save(newStock);
                        session.Flush();
                        AfterSaveActions.Add(() => UpdatesNotifier.PublishAdd<Stock>(newStock));
                    }
                    else
                        if (stockElementToUpdate.ActiveStatus <= 0)
                        {
                            stockElementToUpdate.ActiveStatus = 1;
                            session.SaveOrUpdate(stockElementToUpdate);
                            AfterSaveActions.Add(() => UpdatesNotifier.PublishAdd<Stock>(stockElementToUpdate));
                        }
                }
            }
            else
            {
                // List is used here instead of SingleOrDefault, so every Stock linked to the item
                // is deactivated even when there are several.
                IList<Stock> stockElementsToRemove = session.QueryOver<Stock>().JoinQueryOver<OfferItem>(st => st.OfferItem).
                        Where(oi => oi.Id == offerItem.Id).List();
                foreach (var stockitem in stockElementsToRemove)
                {
                    // Only a positive quantity needs writing off; a zero or negative stock is
                    // simply deactivated.
                    if (stockitem.Quantity > 0)
                    {
                        stockListToRemove.Add(stockitem);
                    }
                    // The row is kept and marked -1 instead of being deleted from the session.
                    stockitem.ActiveStatus = -1;
                    session.SaveOrUpdate(stockitem);
                    AfterSaveActions.Add(() => UpdatesNotifier.PublishDeleted<Stock>(stockitem));
                }
            }
        }

        /// <summary>
        /// Builds one document with a position for each stock in the list. The convert flag is
        /// passed as true only from the delete paths.
        /// </summary>
        private void CreateDocumentFromStocks(List<Stock> stockListToRemove, ISession session, bool convert = false)
        {
            var internalConsumption = new Document
            {
                SaleTime = DateTime.Now,
                CreationTime = DateTime.Now,
                StockModificationTime = DateTime.Now,
                User = ApplicationContext.CurrentUser,
                Positions = new ObservableCollection<DocumentPosition>(),
                Documents = new List<Document>(),
                ReceiverContractor = null,
                SourceContractor = Additional.PersonalData.OwnerContractor,
                DocumentType = (int)DocumentTypes.InternalConsumption,
                DocumentSubtype = InternalMovementTypes.InternalConsumption,
                Remarks = "Usunięto z oferty"
            };
            // The document gets exactly one payment entry of type None, linked back to the
            // document.
            internalConsumption.PaymentsValues = new List<PossiblePaymentValue>(
                new[] { new PossiblePaymentValue { PaymentType = PaymentTypes.None, DisplayName = PaymentTypes.None.GetEnumDisplayString(ApplicationContext.CurrentCulture), OwningDocument = internalConsumption } });

            // Each position receives its ordinal, so three stocks give positions 0, 1 and 2.
            int index = 0;
            foreach (Stock stockitem in stockListToRemove)
            {
                var newPosition = AdditionalDocumentActionStock.CreateDocumentPosition(stockitem, internalConsumption, index);
                // When convert is true, the position name from CreateDocumentPosition is passed
                // through FileStreamEncryption.Decrypt.
                if (convert)
                    newPosition.PositionName = FileStreamEncryption.Decrypt(newPosition.PositionName);
                // The whole stock is written off: for a stock of 5 the position has quantity 5,
                // factor -1 and StockAfter 0.
                newPosition.StockChangeFactor = -1;
                newPosition.StockAfter = 0;
                newPosition.Quantity = stockitem.Quantity;
                newPosition.Stock = stockitem;

                internalConsumption.Positions.Add(newPosition);
                index++;
            }

            // Takes the number and advances the counter in the same session, once per document and
            // after all positions exist.
            internalConsumption.DocumentNumber = counterDao.GetNextDocumentNumberAndMove(DocumentTypes.InternalConsumption, InternalMovementTypes.InternalConsumption, session);
            // Sums the positions' TotalValue, so it must come after the loop that fills Positions.
            internalConsumption.TotalValue = internalConsumption.Positions.Sum(po => po.TotalValue);

            session.Save(internalConsumption);
            AfterSaveActions.Add(() => UpdatesNotifier.PublishAdd<Document>(internalConsumption));
        }

        /// <summary>
        /// One shared list across all items means a batch produces at most one write-off document.
        /// </summary>
        public override void AdditionalSaveBatchAction(IList<OfferItem> offerItems, ISession session)
        {
            var stockListToRemove = new List<Stock>();
            foreach (var offerItem in offerItems)
            {
                PerformAdditionalActions(offerItem, session, stockListToRemove);
            }
            if (stockListToRemove.Count > 0)
                CreateDocumentFromStocks(stockListToRemove, session);
        }

        /// <summary>
        /// The write-off document is created before the stock's status changes, and the offer item
        /// is evicted only when a Stock was found.
        /// </summary>
        public override void AdditionalDeleteAction(OfferItem deletedOfferItem, ISession session)
        {
            var stockListToRemove = new List<Stock>();
            // Matches on OfferItem.Id; SingleOrDefault yields null when none matches and throws
            // when several do.
            Stock stockitem = session.QueryOver<Stock>().Where(oi=>oi.OfferItem.Id==deletedOfferItem.Id).SingleOrDefault();
            if (stockitem != null)
            {
                if (stockitem.Quantity > 0)
                {
                    stockListToRemove.Add(stockitem);
                    CreateDocumentFromStocks(stockListToRemove, session, true);
                }
                stockitem.ActiveStatus = -1;
                session.SaveOrUpdate(stockitem);
                AfterSaveActions.Add(() => UpdatesNotifier.PublishDeleted<Stock>(stockitem));
                session.Evict(stockitem.OfferItem); //detach to prevent further processing on the objects graph
            }
        }

        /// <summary>
        /// Collects every found stock as a candidate, creates at most one document for those with a
        /// positive quantity, and evicts the offer items only after that document is saved.
        /// </summary>
        public override void AdditionalDeleteAction(IList<OfferItem> selectedOfferItems, ISession session)
        {
            var stockListToRemove = new List<Stock>();
            var stockRemoveCandidates = new List<Stock>();
            foreach (var offerItem in selectedOfferItems)
            {
                // Matches on the OfferItem entity itself, not on its Id as the single-item delete
                // does.
                Stock stockitem = session.QueryOver<Stock>().Where(st=>st.OfferItem == offerItem).SingleOrDefault();
                if (stockitem != null)
                {
                    if (stockitem.Quantity > 0)
                    {
                        stockListToRemove.Add(stockitem);
                    }
                    stockitem.ActiveStatus = -1;
                    session.SaveOrUpdate(stockitem);
                    AfterSaveActions.Add(() => UpdatesNotifier.PublishDeleted<Stock>(stockitem));
                    stockRemoveCandidates.Add(stockitem);
                }
            }
            if (stockListToRemove.Count > 0)
                CreateDocumentFromStocks(stockListToRemove, session, true);
            foreach (var stockelement in stockRemoveCandidates)
            {
                //detach to prevent further processing on the objects graph
                session.Evict(stockelement.OfferItem);
            }
        }

        /// <summary>
        /// Asks for confirmation only for an active item; an inactive one returns true without a
        /// prompt.
        /// </summary>
        public override bool AdditionalDeleteWarningAction(OfferItem offerItem)
        {
            if (offerItem.ActivityStatus == OfferActiveTypes.Active)
                return InterfaceTools.InteractionHelper.ShowConfirmationQuestion("Usunięcie elementu oferty automatycznie usunie analogiczny wpis w magazynie. Czy chcesz kontynuować?");
            else
                return true;
        }


        /// <summary>
        /// Always true.
        /// </summary>
        public override bool ActionPresent
        {
            get { return true; }
        }
    }
}
