/*
 * NHibernate data access for OfferItem entities. It works through a session the caller supplies,
 * and the caller owns transactions and flushing. Deletion is soft: DeleteOfferItem sets
 * ActiveStatus to -1. The list and count queries keep only items with ActiveStatus above zero,
 * while lookup by id and the size and container lists also see deleted items. Queries that return
 * items load Product eagerly in the same query.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using CalteNix.Addax.Database;
using CalteNix.Addax.Entities;
using NHibernate;
using System;
using NHibernate.Transform;
using NHibernate.Criterion;
using NHibernate.Hql.Ast.ANTLR;
using NHibernate.SqlCommand;

namespace CalteNix.Addax.Offers.Database
{
    public class OfferItemDao : IOfferItemDao
    {
        public OfferItemDao() { }

        public OfferItem GetOfferItemById(ulong id, ISession session)
        {
            // Returns null when no item has this id. Soft-deleted items are returned too.
            OfferItem offerItem = session.QueryOver<OfferItem>()
                .Where(pl => pl.Id == id)
                .Fetch(pl => pl.Product)
                .Eager.SingleOrDefault<OfferItem>();

            return offerItem;
        }

        public IList<OfferItem> GetOfferItemByPlant(Product plant, ISession session)
        {
            IList<OfferItem> offerItemsList = session.QueryOver<OfferItem>()
                .Where(pl => pl.Product == plant && pl.ActiveStatus > 0)
                .Fetch(pl => pl.Product)
                .Eager.List<OfferItem>();

            return offerItemsList;
        }

        /// <summary>
        /// An item without an Id is inserted with Save, which assigns one. An item that has an Id
        /// is attached with Update, and its state is written when the session flushes.
        /// </summary>
        public void SaveOfferItem(OfferItem item, ISession session)
        {
            if (item.Id != null)
                session.Update(item);
            else
                session.Save(item);
        }

        /// <summary>
        /// Items go through SaveOfferItem one at a time on the same session; an empty list does
        /// nothing.
        /// </summary>
        public void SaveBatchOfferItems(IList<OfferItem> items, ISession session)
        {
            foreach (OfferItem item in items)
            {
                SaveOfferItem(item, session);
            }
        }

        public IList<OfferItem> GetOfferItemList(ISession session)
        {
            return session.QueryOver<OfferItem>()
                .Where(pl => pl.ActiveStatus > 0)
                .Fetch(p => p.Product)
                .Eager
                .List<OfferItem>();
        }

        public void DeleteOfferItem(OfferItem offerItem, ISession session)
        {
            // The row stays in the database. Only its status changes, which hides it from the
            // active-item queries.
            offerItem.ActiveStatus = -1;
            session.SaveOrUpdate(offerItem);
        }

        public IList<string> GetSizes(ISession session)
        {
            // The query can still return repeated values, so the loop below removes duplicates in
            // memory and keeps first-seen order: ["10","12","10"] becomes ["10","12"]. A null size
            // is kept once, and soft-deleted items contribute as well.
            IList<string> sizes = session.QueryOver<OfferItem>()
                                         .Select(oi => oi.Size)
                                         .TransformUsing(Transformers.DistinctRootEntity)
                                         .List<string>();

            List<string> distinctSizes = new List<string>();

            foreach (string s in sizes)
            {
                if (!distinctSizes.Contains(s))
                    distinctSizes.Add(s);
            }

            return distinctSizes;
        }

        public int CountOfferItemsForPlant(Product p, ISession session)
        {
            // RowCount runs a COUNT query without loading the items.
            return session.QueryOver<OfferItem>()
                .Where( oi => oi.Product == p && oi.ActiveStatus > 0 ).RowCount();
        }

        public IList<string> GetContainers(ISession session)
        {
            // Same pattern as GetSizes: duplicates are removed in memory in first-seen order, and
            // soft-deleted items are included.
            IList<string> containers = session.QueryOver<OfferItem>()
                                         .Select(oi => oi.Container)
                                         .TransformUsing(Transformers.DistinctRootEntity)
                                         .List<string>();

            List<string> distinctContainers = new List<string>();

            foreach (string s in containers)
            {
                if (!distinctContainers.Contains(s))
                    distinctContainers.Add(s);
            }

            return distinctContainers;
        }
    }
}
