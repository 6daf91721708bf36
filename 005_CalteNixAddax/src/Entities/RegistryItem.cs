/*
 * Pairs one Stock with one DocumentPosition. Each setter stores its reference only when it
 * differs, then raises PropertyChanged under the matching constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// An entry of the plant passport registry: a stock and the document position it came with
    /// </summary>
    [Serializable]
    public class RegistryItem : Entity
    {
        public const string StockProperty = "Stock";
        public const string DocumentPositionProperty = "DocumentPosition";

        private Stock stock;
        private DocumentPosition documentPosition;

        public virtual Stock Stock
        {
            get { return stock; }
            set
            {
                // Neither reference is checked here. Either may stay null, and nothing checks that
                // the position and the stock belong together.
                if (value == stock) return;
                stock = value;
                RaisePropertyChanged(StockProperty);
            }
        }

        public virtual DocumentPosition DocumentPosition
        {
            get { return documentPosition; }
            set
            {
                if (value == documentPosition) return;
                documentPosition = value;
                RaisePropertyChanged(DocumentPositionProperty);
            }
        }

    }
}

