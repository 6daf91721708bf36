using System;
using System.Collections.Generic;
using CalteNix.Addax.Entities;
using NHibernate;

namespace CalteNix.Addax.InnerClasses
{
    /// <summary>
    /// Extension point around saving and deleting offer items. The base program does nothing
    /// here; a plug-in registers a derived class in its place.
    /// </summary>
    public class AdditionalOfferItemAction
    {
        /// <summary>
        /// Actions queued during a save; the caller runs them after the commit.
        /// </summary>
        public List<Action> AfterSaveActions { get; set; }

        public AdditionalOfferItemAction()
        {
            AfterSaveActions = new List<Action>();
        }

        public virtual bool ActionPresent
        {
            get { return false; }
        }

        public virtual void AdditionalSaveAction(OfferItem offerItem, ISession session)
        {
        }

        public virtual void AdditionalSaveBatchAction(IList<OfferItem> offerItems, ISession session)
        {
        }

        public virtual void AdditionalDeleteAction(OfferItem deletedOfferItem, ISession session)
        {
        }

        public virtual void AdditionalDeleteAction(IList<OfferItem> selectedOfferItems, ISession session)
        {
        }

        /// <summary>
        /// False cancels the delete.
        /// </summary>
        public virtual bool AdditionalDeleteWarningAction(OfferItem offerItem)
        {
            return true;
        }
    }
}
