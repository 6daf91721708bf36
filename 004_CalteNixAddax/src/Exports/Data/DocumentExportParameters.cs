/*
 * Holds user-chosen options for exporting a document and for exporting a grid, and reports changes
 * to listeners. DocumentExportParameters keeps a set of flags, a font size and a euro rate. Each
 * one lives in a private field behind a property whose setter raises a notification, named by a
 * matching string constant, only when the value differs. ExportParameters fills in the current
 * user's display name when it is built and carries a list of ColumnWidthParameter entries. In each
 * entry the column's width doubles as its export switch: a width above zero means the column is
 * exported.
 */
using Autofac;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Exports.Data
{
    /// <summary>
    /// Options for exporting a single document, where each Add... flag switches a section or column
    /// on or off. The properties are virtual and notify through the inherited RaisePropertyChanged.
    /// </summary>
    public class DocumentExportParameters : CalteNix.Addax.Entities.Entity
    {
        /// <summary>
        /// Property-name constants passed to RaisePropertyChanged. Each equals its property's name,
        /// so a notification carries the same name a listener would use for that property.
        /// </summary>
        public const string AddCodeColumnProperty = "AddCodeColumn";
        public const string AddContainerColumnProperty = "AddContainerColumn";
        public const string AddDiscountColumnProperty = "AddDiscountColumn";
        public const string AddDocumentCreatorProperty = "AddDocumentCreator";
        public const string AddDocumentReceiverProperty = "AddDocumentReceiver";
        public const string AddHeaderProperty = "AddHeader";
        public const string AddPaymentsProperty = "AddPayments";
        public const string AddPricesColumnsProperty = "AddPricesColumns";
        public const string AddRemarksProperty = "AddRemarks";
        public const string AddSizeColumnProperty = "AddSizeColumn";
        public const string AddSummaryProperty = "AddSummary";
        public const string FontSizeProperty = "FontSize";
        public const string AddEuroValuesProperty = "AddEuroValues";
        public const string EuroExchangeRateProperty = "EuroExchangeRate";
        public const string AddPurchasePriceColumnsProperty = "AddPurchasePriceColumns";
        public const string AddPkwiuColumnProperty = "AddPkwiuColumn";
        /// <summary>
        /// Backing fields start at the CLR defaults (every flag false, fontSize 0, euroExchangeRate
        /// 0.0) until a setter assigns them.
        /// </summary>
        private double euroExchangeRate;
        private bool addEuroValues;
        private bool addCodeColumn;
        private bool addContainerColumn;
        private bool addDiscountColumn;
        private bool addDocumentCreator;
        private bool addDocumentReceiver;
        private bool addHeader;
        private bool addPayments;
        private bool addPricesColumns;
        private bool addRemarks;
        private bool addSizeColumn;
        private bool addSummary;
        private bool addPurchasePriceColumns;
        private int fontSize;
        private bool addPkwiuColumn;

        public virtual bool AddCodeColumn
        {
            get { return addCodeColumn; }
            set
            {
                // Returning early on an unchanged value means assigning the same flag twice raises
                // only one notification. Every setter in this class uses the same
                // guard-assign-notify order, and assigning before raising lets a listener read the
                // new value from the getter.
                if (value == addCodeColumn) return;
                addCodeColumn = value;
                RaisePropertyChanged(AddCodeColumnProperty);
            }
        }

        public virtual bool AddContainerColumn
        {
            get { return addContainerColumn; }
            set
            {
                if (value == addContainerColumn) return;
                addContainerColumn = value;
                RaisePropertyChanged(AddContainerColumnProperty);
            }
        }

        public virtual bool AddPkwiuColumn
        {
            get { return addPkwiuColumn; }
            set
            {
                if (value == addPkwiuColumn) return;
                addPkwiuColumn = value;
                RaisePropertyChanged(AddPkwiuColumnProperty);
            }
        }

        public virtual bool AddDiscountColumn
        {
            get { return addDiscountColumn; }
            set
            {
                if (value == addDiscountColumn) return;
                addDiscountColumn = value;
                RaisePropertyChanged(AddDiscountColumnProperty);
            }
        }

        public virtual bool AddDocumentCreator
        {
            get { return addDocumentCreator; }
            set
            {
                if (value == addDocumentCreator) return;
                addDocumentCreator = value;
                RaisePropertyChanged(AddDocumentCreatorProperty);
            }
        }

        public virtual bool AddDocumentReceiver
        {
            get { return addDocumentReceiver; }
            set
            {
                if (value == addDocumentReceiver) return;
                addDocumentReceiver = value;
                RaisePropertyChanged(AddDocumentReceiverProperty);
            }
        }

        public virtual bool AddHeader
        {
            get { return addHeader; }
            set
            {
                if (value == addHeader) return;
                addHeader = value;
                RaisePropertyChanged(AddHeaderProperty);
            }
        }

        public virtual bool AddPayments
        {
            get { return addPayments; }
            set
            {
                if (value == addPayments) return;
                addPayments = value;
                RaisePropertyChanged(AddPaymentsProperty);
            }
        }

        public virtual bool AddPricesColumns
        {
            get { return addPricesColumns; }
            set
            {
                if (value == addPricesColumns) return;
                addPricesColumns = value;
                RaisePropertyChanged(AddPricesColumnsProperty);
            }
        }

        public virtual bool AddPurchasePriceColumns {
            get { return addPurchasePriceColumns; }
            set
            {
                if (value == addPurchasePriceColumns) return;
                addPurchasePriceColumns = value;
                RaisePropertyChanged(AddPurchasePriceColumnsProperty);
            }
        }

        public virtual bool AddRemarks
        {
            get { return addRemarks; }
            set
            {
                if (value == addRemarks) return;
                addRemarks = value;
                RaisePropertyChanged(AddRemarksProperty);
            }
        }

        public virtual bool AddSizeColumn
        {
            get { return addSizeColumn; }
            set
            {
                if (value == addSizeColumn) return;
                addSizeColumn = value;
                RaisePropertyChanged(AddSizeColumnProperty);
            }
        }

        public virtual bool AddSummary
        {
            get { return addSummary; }
            set
            {
                if (value == addSummary) return;
                addSummary = value;
                RaisePropertyChanged(AddSummaryProperty);
            }
        }

        public virtual int FontSize
        {
            get { return fontSize; }
            // Same guard as the flag setters; no range check is applied, so zero or negative sizes
            // are stored as given.
            set { if (value == fontSize) return; fontSize = value; RaisePropertyChanged(FontSizeProperty); }
        }

        public virtual bool AddEuroValues
        {
            get { return addEuroValues; }
            set { if (value == addEuroValues) return; addEuroValues = value; RaisePropertyChanged(AddEuroValuesProperty); }
        }

        /// <summary>
        /// Stored as given, with no range check; zero or negative rates are accepted.
        /// </summary>
        public virtual double EuroExchangeRate
        {
            get { return euroExchangeRate; }
            set
            {
                // Exact double comparison: assigning 4.3 twice skips the second notification, but
                // any different double, however close, raises it.
                if (value == euroExchangeRate) return;
                euroExchangeRate = value;
                RaisePropertyChanged(EuroExchangeRateProperty);
            }
        }


        /// <summary>
        /// Plain auto-property: unlike the options above, assigning it raises no change
        /// notification.
        /// </summary>
        public string UserName { get; set; }
    }

    /// <summary>
    /// Parameters for exporting a grid control: orientation, title, font size and per-column
    /// widths. The constructor fills UserName from the current user and gives ColumnsWidth an empty
    /// list, so a new instance starts with no null column list.
    /// </summary>
    public class ExportParameters : CalteNix.Addax.Entities.Entity
    {
        public ExportParameters()
        {
            // Name and surname joined by one space, e.g. name "X" and surname "Y" give "X Y".
            // ApplicationContext.CurrentUser must be available when the object is constructed.
            UserName = ApplicationContext.CurrentUser.UserName + " " + ApplicationContext.CurrentUser.UserSurname;
            ColumnsWidth = new System.Collections.Generic.List<ColumnWidthParameter>();
        }
        /// <summary>
        /// A double here, unlike the int FontSize in DocumentExportParameters.
        /// </summary>
        public double FontSize { get; set; }
        public string UserName { get; set; }
        public string ControlName { get; set; }
        public bool LandscapeOrientation { get; set; }
        public bool FormatByCategories { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Starts empty from the constructor; each entry is one column's setting, and a width of
        /// zero means the column is left out.
        /// </summary>
        public System.Collections.Generic.List<ColumnWidthParameter> ColumnsWidth { get; set; }
        public bool PerformExport { get; set; }

        /// <summary>
        /// One column's export setting, derived from NotifyObjectBase rather than Entity. Width and
        /// export flag are a single piece of state: ColumnExport has no field of its own and is
        /// computed from ColumnWidth.
        /// </summary>
        public class ColumnWidthParameter : CalteNix.Addax.Entities.NotifyObjectBase
        {
            public const string ColumnWidthProperty = "ColumnWidth";
            public const string ColumnExportProperty = "ColumnExport";
            private double columnWidth;
            
            /// <summary>
            /// Plain auto-property with no change notification.
            /// </summary>
            public string ColumnName { get; set; }
            
            public virtual double ColumnWidth
            {
                get { return columnWidth; }
                set
                {
                    if (value == columnWidth) return;
                    columnWidth = value;
                    RaisePropertyChanged(ColumnWidthProperty);
                }
            }

            public virtual bool ColumnExport
            {
                // Exported exactly when the width is positive; a width of 0 or any negative value
                // reads as not exported.
                get { return this.ColumnWidth > 0; }
                // Turning export on sets a minimal width of 1 only when the width is 0 or
                // negative, so a column already at 80 stays at 80. Turning it off forces width 0,
                // which raises ColumnWidth's notification if the width was non-zero. Example:
                // width -5, set true → width 1, getter true.
                set { if (value && ColumnWidth <= 0) ColumnWidth = 1;
                        if (!value) 
                        { 
                            ColumnWidth = 0;
                        } 
                        // Raised on every assignment, even when the flag's value did not change,
                        // and after any ColumnWidth notification caused above.
                        RaisePropertyChanged(ColumnExportProperty); 
                    }
            }
        }
    }
}
