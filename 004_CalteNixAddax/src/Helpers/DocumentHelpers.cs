/*
 * Supplies static helpers for sales and purchase documents: it fills a document's payment choices
 * from configuration and from saved payment documents, keeps a position's net and gross prices in
 * step, builds per-VAT-rate summary tables, maps document types and subtypes to counter numbers,
 * short codes and display names, and builds positions or offer items from an imported table row.
 * The payment helpers end by handing the document a new list and calling RecalculatePayments, so
 * the document's totals follow the edited entries. The VAT summaries share one pattern: accumulate
 * per rate, then add a total row. GetAllDocumentNames links the counter numbers to the names so
 * both stay keyed the same way. Import reads one table row, with the schema's column order
 * matching the row's column order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalteNix.Addax.Config;
using CalteNix.Addax.Documents;
using CalteNix.Addax.Documents.Entities;
using CalteNix.Addax.Documents.Import;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Products.Entities;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Helpers
{
    /// <summary>
    /// Holds no state of its own; every member reads the shared Configuration tree or
    /// ApplicationContext at call time, so results follow the current configuration, culture and
    /// loaded modules.
    /// </summary>
    public static class DocumentHelpers
    {
        #region Payments

        /// <summary>
        /// Adds one PossiblePaymentValue for each payment type that configuration enables and that
        /// the document does not already list, so repeated calls add no duplicates. Cash, card, bon
        /// and other payments each depend on their own flag. Money transfer is added whenever
        /// documentView is false, or when it is true and DoNotShowMoneyTransferOnDocumentView is
        /// false. Types already present are left untouched even if their flag is now off.
        /// </summary>
        public static void AddPaymentTypesFromConfiguration(Document documentUsed, bool documentView = true)
        {
            // The configuration value is cast straight to bool, so each flag must hold a boolean
            // value.
            if ((bool)Configuration.Root["DocumentsSettings"]["PaymentTypes"]["CashPaymentAvailable"].GetValue())
                if (documentUsed.PaymentsValues.All(pay => pay.PaymentType != PaymentTypes.Cash))
                    documentUsed.PaymentsValues.Add(new PossiblePaymentValue
                        {
                            PaymentType = PaymentTypes.Cash,
                            DisplayName = PaymentTypes.Cash.GetEnumDisplayString(ApplicationContext.CurrentCulture),
                            OwningDocument = documentUsed
                        });

            if ((bool)Configuration.Root["DocumentsSettings"]["PaymentTypes"]["CardPaymentAvailable"].GetValue())
                if (documentUsed.PaymentsValues.All(pay => pay.PaymentType != PaymentTypes.Card))
                    documentUsed.PaymentsValues.Add(new PossiblePaymentValue
                        {
                            PaymentType = PaymentTypes.Card,
                            DisplayName = PaymentTypes.Card.GetEnumDisplayString(ApplicationContext.CurrentCulture),
                            OwningDocument = documentUsed
                        });

            if ((bool)Configuration.Root["DocumentsSettings"]["PaymentTypes"]["BonPaymentAvailable"].GetValue())
                if (documentUsed.PaymentsValues.All(pay => pay.PaymentType != PaymentTypes.Bon))
                    documentUsed.PaymentsValues.Add(new PossiblePaymentValue
                        {
                            PaymentType = PaymentTypes.Bon,
                            DisplayName = PaymentTypes.Bon.GetEnumDisplayString(ApplicationContext.CurrentCulture),
                            OwningDocument = documentUsed
                        });

            if ((bool)Configuration.Root["DocumentsSettings"]["PaymentTypes"]["OtherPaymentAvailable"].GetValue())
                if (documentUsed.PaymentsValues.All(pay => pay.PaymentType != PaymentTypes.Other))
                    documentUsed.PaymentsValues.Add(new PossiblePaymentValue
                        {
                            PaymentType = PaymentTypes.Other,
                            DisplayName = PaymentTypes.Other.GetEnumDisplayString(ApplicationContext.CurrentCulture),
                            OwningDocument = documentUsed
                        });

            // In the document view the money transfer option may be hidden by configuration
            if (!documentView || !(bool)Configuration.Root["DocumentsSettings"]["DoNotShowMoneyTransferOnDocumentView"].GetValue())
            {
                // Same presence check as the other types, so an existing money transfer entry
                // keeps its value.
                if (documentUsed.PaymentsValues.All(pay => pay.PaymentType != PaymentTypes.MoneyTransfer))
                    documentUsed.PaymentsValues.Add(new PossiblePaymentValue
                        {
                            PaymentType = PaymentTypes.MoneyTransfer,
                            DisplayName = PaymentTypes.MoneyTransfer.GetEnumDisplayString(ApplicationContext.CurrentCulture),
                            OwningDocument = documentUsed
                        });
            }
            // Assigns a fresh list with the same entries back to the document rather than keeping
            // the edited one, then recalculates payments with those entries.
            var paymentList = documentUsed.PaymentsValues;
            documentUsed.PaymentsValues = paymentList.ToList();
            documentUsed.RecalculatePayments(null);
        }

        #endregion
        
        #region Price Calculation

        /// <summary>
        /// Builds an unsaved position for the given document with quantity 1, price 0 and the
        /// default product VAT rate from OfferItems configuration. The position number is set to
        /// int.MaxValue - 1000 rather than the next free number.
        /// </summary>
        public static DocumentPosition GetNewDocumentPosition(Document entity)
        {
            return new DocumentPosition
            {
                Quantity = 1,
                Document = entity,
                Price = 0M,
                PositionNumber = int.MaxValue - 1000,
                VatRate = (VatRateTypes)Configuration.Root["OfferItems"]["DefaultProductVatRate"].GetValue()
            };
        }

        /// <summary>
        /// PropertyChanged handler for a DocumentPosition that keeps the net and gross variants of
        /// a price consistent; the sender must be a DocumentPosition or the cast throws. A VatRate
        /// change runs both the purchase part and the sales part. Which side is the input depends
        /// on settings: with a multiplier of 1.23, a gross input of 123 gives a net of 100, and a
        /// net input of 100 gives a gross of 123.
        /// </summary>
        public static void PriceRecalculate(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var documentPosition = (DocumentPosition)sender;
            // Purchase prices: a change to either purchase price or to the VAT rate recomputes the
            // derived purchase side.
            if (e.PropertyName == "PurchaseGrossPrice" || e.PropertyName == "PurchasePrice" || e.PropertyName == "VatRate")
            {
                // Gross purchase price is the input only when gross values are in use and purchase
                // prices are not entered as net; otherwise net is the input and gross is derived.
                if (ApplicationContext.UseGrossValues && !(bool)Configuration.Root["DocumentsSettings"]["InputPurchasePriceInNetPrice"].GetValue())
                {
                    // A zero input sets the derived side to exactly 0 and leaves the handler
                    // without dividing or multiplying.
                    if (documentPosition.PurchaseGrossPrice == 0)
                    {
                        documentPosition.PurchasePrice = 0;
                        return;
                    }
                    documentPosition.PurchasePrice = documentPosition.PurchaseGrossPrice / documentPosition.VatRate.GetVatRateMultiplier();
                }
                else
                {
                    if (documentPosition.PurchasePrice == 0)
                    {
                        documentPosition.PurchaseGrossPrice = 0;
                        return;
                    }
                    documentPosition.PurchaseGrossPrice = documentPosition.PurchasePrice * documentPosition.VatRate.GetVatRateMultiplier();
                }
            }
            // Changes to other properties, such as Quantity, stop here without touching the sales
            // prices.
            if (e.PropertyName != "Price" && e.PropertyName != "GrossPrice" && e.PropertyName != "VatRate")
            {
                return;
            }

            // Sales prices follow only UseGrossValues: gross is the input when it is set, net
            // otherwise; the purchase-price setting plays no part here.
            if (ApplicationContext.UseGrossValues)
            {
                // A zero gross price forces the net price to 0 instead of dividing.
                if (documentPosition.GrossPrice == 0)
                {
                    documentPosition.Price = 0;
                }
                else
                    documentPosition.Price = documentPosition.GrossPrice / documentPosition.VatRate.GetVatRateMultiplier();
            }
            else
            {
                if (documentPosition.Price == 0)
                {
                    documentPosition.GrossPrice = 0;
                }
                else
                    documentPosition.GrossPrice = documentPosition.Price * documentPosition.VatRate.GetVatRateMultiplier();
            }
        }
        
        #endregion

        #region Vat Summary

        /// <summary>
        /// Extension that groups the document's positions by VAT rate and sums net, gross and VAT
        /// (gross minus net) per rate from each position's sale totals. For example, positions with
        /// net 100 / gross 123 and net 50 / gross 61.5 at the same rate give one row with net 150,
        /// gross 184.5 and VAT 34.5. The returned list holds one row per rate, then a total row. A
        /// document without positions yields just a total row with zeros.
        /// </summary>
        public static List<VatSummaryPosition> CreateVatSummary(this Document document)
        {
            // One summary row per distinct VAT rate; the row's VatValue holds the rate's display
            // text in the current culture.
            Dictionary<VatRateTypes, VatSummaryPosition> vatRatesSummary = new Dictionary<VatRateTypes, VatSummaryPosition>();
            decimal documentVatSum = 0, documentNetSum = 0, documentGrossSum = 0;
            foreach (DocumentPosition position in document.Positions)
            {
                // The first position of a rate creates the row; later positions of that rate add
                // to it.
                if (vatRatesSummary.ContainsKey(position.VatRate))
                {
                    VatSummaryPosition vatSummaryPosition = vatRatesSummary[position.VatRate];
                    vatSummaryPosition.NetSummary += position.TotalNetValue;
                    vatSummaryPosition.GrossSummary += position.TotalValue;
                    vatSummaryPosition.VatSummary += (position.TotalValue - position.TotalNetValue);
                }
                else
                {
                    VatSummaryPosition vatSummaryPosition = new VatSummaryPosition
                        {
                            NetSummary = position.TotalNetValue,
                            GrossSummary = position.TotalValue,
                            VatSummary = position.TotalValue - position.TotalNetValue,
                            VatValue = position.VatRate.GetEnumDisplayString(ApplicationContext.CurrentCulture)
                        };
                    vatRatesSummary.Add(position.VatRate, vatSummaryPosition);
                }
            }

            // The totals are summed from the per-rate rows, not from the positions again, so the
            // total row always equals the sum of the rows above it.
            foreach (var vatSummaryValue in vatRatesSummary.Values)
            {
                documentNetSum += vatSummaryValue.NetSummary;
                documentGrossSum += vatSummaryValue.GrossSummary;
                documentVatSum += vatSummaryValue.VatSummary;
            }
            // Rate rows come in dictionary enumeration order, and the total row is appended last
            // with a localized "Total" header and an empty VatValue.
            var vatSummaryPositions = vatRatesSummary.Values.ToList();
            vatSummaryPositions.Add(new VatSummaryPosition
            {
		        RowHeader = DocumentStrings.ResourceManager.GetString("Total", ApplicationContext.CurrentCulture),
                GrossSummary = documentGrossSum,
                NetSummary = documentNetSum,
                VatSummary = documentVatSum,
                VatValue = ""
            });
            return vatSummaryPositions;
        }

        /// <summary>
        /// Same grouping and total row as CreateVatSummary, but built from each position's purchase
        /// totals (TotalPurchaseNetValue and TotalPurchaseValue), so VAT per rate is purchase gross
        /// minus purchase net.
        /// </summary>
        public static List<VatSummaryPosition> CreateVatPurchaseSummary(this Document document)
        {
            Dictionary<VatRateTypes, VatSummaryPosition> vatRatesSummary = new Dictionary<VatRateTypes, VatSummaryPosition>();
            decimal documentVatSum = 0, documentNetSum = 0, documentGrossSum = 0;
            foreach (DocumentPosition position in document.Positions)
            {
                if (vatRatesSummary.ContainsKey(position.VatRate))
                {
                    VatSummaryPosition vatSummaryPosition = vatRatesSummary[position.VatRate];
                    vatSummaryPosition.NetSummary += position.TotalPurchaseNetValue;
                    vatSummaryPosition.GrossSummary += position.TotalPurchaseValue;
                    vatSummaryPosition.VatSummary += (position.TotalPurchaseValue - position.TotalPurchaseNetValue);
                }
                else
                {
                    VatSummaryPosition vatSummaryPosition = new VatSummaryPosition
                        {
                            NetSummary = position.TotalPurchaseNetValue,
                            GrossSummary = position.TotalPurchaseValue,
                            VatSummary = position.TotalPurchaseValue - position.TotalPurchaseNetValue,
                            VatValue = position.VatRate.GetEnumDisplayString(ApplicationContext.CurrentCulture)
                        };
                    vatRatesSummary.Add(position.VatRate, vatSummaryPosition);
                }
            }

            foreach (var vatSummaryValue in vatRatesSummary.Values)
            {
                documentNetSum += vatSummaryValue.NetSummary;
                documentGrossSum += vatSummaryValue.GrossSummary;
                documentVatSum += vatSummaryValue.VatSummary;
            }
            var vatSummaryPositions = vatRatesSummary.Values.ToList();
            vatSummaryPositions.Add(new VatSummaryPosition
            {
		RowHeader = DocumentStrings.ResourceManager.GetString("Total", ApplicationContext.CurrentCulture),
                GrossSummary = documentGrossSum,
                NetSummary = documentNetSum,
                VatSummary = documentVatSum,
                VatValue = ""
            });
            return vatSummaryPositions;
        }

        /// <summary>
        /// Extension that builds a per-rate table of the difference between this document and its
        /// SourceDocument: this document's positions are added, the source's positions are
        /// subtracted. For example, net 80 here against net 100 in the source at the same rate
        /// gives a row with net -20. A rate present only in the source gives a row with negative
        /// values. SourceDocument must be set, since its Positions are read directly.
        /// </summary>
        public static List<VatSummaryPosition> CreateVatDifferenceSummary(this Document document)
        {
            Dictionary<VatRateTypes, VatSummaryPosition> vatRatesSummary = new Dictionary<VatRateTypes, VatSummaryPosition>();
            decimal documentVatSum = 0, documentNetSum = 0, documentGrossSum = 0;
            foreach (DocumentPosition position in document.Positions)
            {
                // The current document's positions are added first, so a rate's row is created
                // with positive values when both documents use it.
                CreateVatTablePosition(vatRatesSummary, position, false);
            }
            foreach (DocumentPosition position in document.SourceDocument.Positions)
            {
                CreateVatTablePosition(vatRatesSummary, position, true);
            }
            // The total row sums the signed per-rate rows, so it is the overall net, gross and VAT
            // difference.
            foreach (var vatSummaryValue in vatRatesSummary.Values)
            {
                documentNetSum += vatSummaryValue.NetSummary;
                documentGrossSum += vatSummaryValue.GrossSummary;
                documentVatSum += vatSummaryValue.VatSummary;
            }
            var vatSummaryPositions = vatRatesSummary.Values.ToList();
            vatSummaryPositions.Add(new VatSummaryPosition
            {
		        RowHeader = DocumentStrings.ResourceManager.GetString("Total", ApplicationContext.CurrentCulture),
                GrossSummary = documentGrossSum,
                NetSummary = documentNetSum,
                VatSummary = documentVatSum,
                VatValue = ""
            });
            return vatSummaryPositions;
        }

        /// <summary>
        /// Adds or subtracts one position's sale totals (TotalNetValue, TotalValue and their
        /// difference as VAT) in the row for its VAT rate, creating the row when the rate is new.
        /// When subtracting into a new row, the row starts from the negated values, so the result
        /// is the same as subtracting from zero.
        /// </summary>
        private static void CreateVatTablePosition(Dictionary<VatRateTypes, VatSummaryPosition> vatRatesSummary, DocumentPosition position, bool substract = false)
        {
            if (vatRatesSummary.ContainsKey(position.VatRate))
            {
                var vatSummaryPosition = vatRatesSummary[position.VatRate];
                if (substract)
                {
                    vatSummaryPosition.NetSummary -= position.TotalNetValue;
                    vatSummaryPosition.GrossSummary -= position.TotalValue;
                    vatSummaryPosition.VatSummary -= (position.TotalValue - position.TotalNetValue);
                }
                else
                {
                    vatSummaryPosition.NetSummary += position.TotalNetValue;
                    vatSummaryPosition.GrossSummary += position.TotalValue;
                    vatSummaryPosition.VatSummary += (position.TotalValue - position.TotalNetValue);
                }
            }
            else
            {
                if (substract)
                {
                    VatSummaryPosition vatSummaryPosition = new VatSummaryPosition
                    {
                        NetSummary = -position.TotalNetValue,
                        GrossSummary = -position.TotalValue,
                        VatSummary = -(position.TotalValue - position.TotalNetValue),
                        VatValue = position.VatRate.GetEnumDisplayString(ApplicationContext.CurrentCulture)
                    };
                    vatRatesSummary.Add(position.VatRate, vatSummaryPosition);
                }
                else
                {
                    var vatSummaryPosition = new VatSummaryPosition
                        {
                            NetSummary = position.TotalNetValue,
                            GrossSummary = position.TotalValue,
                            VatSummary = position.TotalValue - position.TotalNetValue,
                            VatValue = position.VatRate.GetEnumDisplayString(ApplicationContext.CurrentCulture)
                        };
                    vatRatesSummary.Add(position.VatRate, vatSummaryPosition);
                }
            }
        }
        #endregion

        #region CounterNumbers

        /// <summary>
        /// Counter number for a document type's default subtype: the enum value times 100. A type
        /// whose value is 3 gives 300.
        /// </summary>
        public static int GetCounterNumber(DocumentTypes documentType)
        {
            //Document subtype 0 is default
            return (int)documentType*100;
        }

        /// <summary>
        /// Counter number built as type times 100 plus the payment subtype; a type of value 3 with
        /// subtype 2 gives 302. RemovalFromCash ignores the payment subtype and always gets the
        /// plain base number.
        /// </summary>
        public static int GetCounterNumber(DocumentTypes documentType, PaymentSubtypes paymentSubtype)
        {
            if (documentType == DocumentTypes.RemovalFromCash)
            {
                //Document subtype 0 is default and not considered here
                return (int)documentType*100;
            }
            return (int)documentType * 100 + (int)paymentSubtype;
        }

        /// <summary>
        /// Counter number as type times 100 plus the subtype, the same as the other overloads. For
        /// RemovalFromCash only subtypes 3, 4 and 5 keep their own number; any other subtype falls
        /// back to the base number. These are the same three subtypes that get their own code in
        /// GetDocumentTypeId and their own name in GetDocumentName. The formula gives distinct
        /// numbers per type only while subtypes stay between 0 and 99.
        /// </summary>
        public static int GetCounterNumber(DocumentTypes documentType, int documentSubtype)
        {
            if (documentType == DocumentTypes.RemovalFromCash)
            {
                //Document subtype 0 is default and not considered here
                switch (documentSubtype)
                {
                    case 4:
                        return (int)documentType * 100 + documentSubtype;
                    case 5:
                        return (int)documentType * 100 + documentSubtype;
                    case 3:
                        return (int)documentType * 100 + documentSubtype;
                    default:
                        return (int)documentType * 100;
                }
            }
            return (int)documentType * 100 + documentSubtype;
        }

        /// <summary>
        /// Returns the fixed short code for a type and subtype. Bill and Invoice throw for subtypes
        /// they do not list. MoneyExpenditure, Purchase, MoneyIncome, RemovalFromCash and Order
        /// fall back to a default code for unlisted subtypes. The remaining listed types ignore the
        /// subtype. Any type not listed throws.
        /// </summary>
        public static string GetDocumentTypeId(DocumentTypes documentType, int documentSubtype)
        {
            // The Invoice subtypes here (0 to 4) and the Bill subtypes (0 and 1) are the same sets
            // GetDocumentName accepts, so a subtype valid for one lookup is valid for the other.
            switch (documentType)
            {
                case DocumentTypes.Bill:
                    switch (documentSubtype)
                    {
                        case 0: return "RS";
                        case 1: return "RF";
                        default: throw new Exception("Unknown Bill Subtype");
                    }
                case DocumentTypes.Invoice:
                    switch (documentSubtype)
                    {
                        case 0: return "FV";
                        case 2: return "FM";
                        case 1: return "MP";
                        case 3: return "PF";
                        case 4: return "RR";
                        default: throw new Exception("Unknown Invoice Subtype");
                    }
                case DocumentTypes.MoneyExpenditure:
                    switch (documentSubtype)
                    {
                        case 2: return "ZD";
                        case 1: return "ZP";
                        default: return "KP";
                    }
                case DocumentTypes.Purchase:
                    switch (documentSubtype)
                    {
                        case 1: return "ZA";
                        case 2: return "WY";
                        default: return "DZ";
                    }
                case DocumentTypes.MoneyIncome:
                    if (documentSubtype == 1) 
                        return "WP";
                    return "KW";
                case DocumentTypes.Cash:
                    return "PA";
                case DocumentTypes.WarehouseRemoval:
                    return "WZ";
                case DocumentTypes.WarehouseReception:
                    return "PZ";
                case DocumentTypes.Inventory:
                    return "SN";
                case DocumentTypes.ProductionReception:
                    return "PW";
                case DocumentTypes.ProductionRemoval:
                    return "RW";
                case DocumentTypes.WarehouseSurplus:
                    return "PN";
                case DocumentTypes.RemovalFromCash:
                    switch (documentSubtype)
                    {
                        case 4: return "KR";
                        case 5: return "KA";
                        case 3: return "KF";
                        default: return "KD";
                    }
                case DocumentTypes.Specification:
                    return "SP";
                case DocumentTypes.Order:
                    if (documentSubtype == 1)
                        return "KB";
                    return "ZK";
                default: throw new Exception("Unknown Document Type");
            }
        }

        /// <summary>
        /// Builds a map from counter number to display name for the document types offered for
        /// numbering. Invoice and purchase variants and the cash, warehouse, inventory and
        /// production types appear only when the Plus module is loaded. Bill, specification and
        /// order entries always appear. MoneyExpenditure, MoneyIncome and RemovalFromCash are not
        /// included. Keys come from GetCounterNumber and names from GetDocumentName, so each key
        /// matches the number used for that type's counter.
        /// </summary>
        public static Dictionary<int, string> GetAllDocumentNames()
        {
            var documentDictionary = new Dictionary<int, string>();
            if (ApplicationContext.PlusModuleLoaded)
            {
                // Dictionary.Add throws on a repeated key, so each type and subtype pair may be
                // listed only once across both Plus blocks and the common block.
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Invoice, 0), GetDocumentName((int)DocumentTypes.Invoice, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Invoice, 3), GetDocumentName((int)DocumentTypes.Invoice, 3));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Invoice, 4), GetDocumentName((int)DocumentTypes.Invoice, 4));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Invoice, 2), GetDocumentName((int)DocumentTypes.Invoice, 2));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Invoice, 1), GetDocumentName((int)DocumentTypes.Invoice, 1));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Purchase, 0), GetDocumentName((int)DocumentTypes.Purchase, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Purchase, 2), GetDocumentName((int)DocumentTypes.Purchase, 2));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Purchase, 1), GetDocumentName((int)DocumentTypes.Purchase, 1));
            }

            // Entries are added in this order, so without the Plus module only these five entries
            // are returned.
            documentDictionary.Add(GetCounterNumber(DocumentTypes.Bill, 0), GetDocumentName((int)DocumentTypes.Bill, 0));
            documentDictionary.Add(GetCounterNumber(DocumentTypes.Bill, 1), GetDocumentName((int)DocumentTypes.Bill, 1));
            documentDictionary.Add(GetCounterNumber(DocumentTypes.Specification, 0), GetDocumentName((int)DocumentTypes.Specification, 0));
            documentDictionary.Add(GetCounterNumber(DocumentTypes.Order, 0), GetDocumentName((int)DocumentTypes.Order, 0));
            documentDictionary.Add(GetCounterNumber(DocumentTypes.Order, 1), GetDocumentName((int)DocumentTypes.Order, 1));
            if (ApplicationContext.PlusModuleLoaded)
            {
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Cash, 0), GetDocumentName((int)DocumentTypes.Cash, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.WarehouseReception, 0), GetDocumentName((int)DocumentTypes.WarehouseReception, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.WarehouseRemoval, 0), GetDocumentName((int)DocumentTypes.WarehouseRemoval, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.Inventory, 0), GetDocumentName((int)DocumentTypes.Inventory, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.ProductionReception, 0), GetDocumentName((int)DocumentTypes.ProductionReception, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.ProductionRemoval, 0), GetDocumentName((int)DocumentTypes.ProductionRemoval, 0));
                documentDictionary.Add(GetCounterNumber(DocumentTypes.WarehouseSurplus, 0), GetDocumentName((int)DocumentTypes.WarehouseSurplus, 0));
            }
            return documentDictionary;
        }

        /// <summary>
        /// Returns the fixed Polish display name for a type and subtype. The type arrives as an int
        /// and is compared against the enum values. The subtype rules follow GetDocumentTypeId:
        /// Bill and Invoice throw on unlisted subtypes, and the types with a default case fall back
        /// to a general name. MoneyIncome returns one name for every subtype. An unlisted type
        /// throws.
        /// </summary>
        public static string GetDocumentName(int documentType, int documentSubtype)
        {
            switch (documentType)
            {
                case (int)DocumentTypes.Bill:
                    switch (documentSubtype)
                    {
                        case 0: return "Rachunek Sprzedaży";
                        case 1: return "Rachunek Pro Forma";
                        default: throw new Exception("Unknown Bill Subtype");
                    }
                case (int)DocumentTypes.Invoice:
                    switch (documentSubtype)
                    {
                        case 0: return "Faktura Vat";
                        case 2: return "Faktura Vat Marża";
                        case 1: return "Faktura VAT Metoda Kasowa";
                        case 3: return "Faktura Pro Forma";
                        case 4: return "Faktura VAT RR";
                        default: throw new Exception("Unknown Invoice Subtype");
                    }
                case (int)DocumentTypes.Purchase:
                    switch (documentSubtype)
                    {
                        case 1: return "Zamówienie";
			case 2: return "Zapytanie o wycenę";
                        default: return "Dokument zakupu";
                    }
                case (int)DocumentTypes.MoneyExpenditure:
                    switch (documentSubtype)
                    {
                        case 2: return "Zapłacony Dokument";
                        case 1: return "Zapłacony Przelewem";
                        default: return "Kasa Przyjęła";
                    }
                case (int)DocumentTypes.MoneyIncome:
                    return "Kasa Wydała";
                case (int)DocumentTypes.Cash:
                    return "Paragon";
                case (int)DocumentTypes.WarehouseRemoval:
                    return "Wydanie Zewnętrzne";
                case (int)DocumentTypes.WarehouseReception:
                    return "Przyjęcie Zewnętrzne";
                case (int)DocumentTypes.Inventory:
                    return "Spis z Natury";
                case (int)DocumentTypes.ProductionReception:
                    return "Przyjęcie Wyrobu";
                case (int)DocumentTypes.ProductionRemoval:
                    return "Rozchód Wewnętrzny";
                case (int)DocumentTypes.WarehouseSurplus:
                    return "Przyjęcie Nadwyżki";
                case (int)DocumentTypes.Specification:
                    return "Specyfikacja";
                case (int)DocumentTypes.RemovalFromCash:
                    switch (documentSubtype)
                    {
                        case 4: return "Korekta Rachunku";
                        case 5: return "Korekta Paragonu";
                        case 3: return "Korekta Faktury";
                        default: return "Korekta Dokumentu";
                    }
                case (int)DocumentTypes.Order:
                    if (documentSubtype == 1)
                        return "Karta Braków";
                    return "Zamówienie od klienta";
                default: throw new Exception("Unknown Document Type");
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Builds a DocumentPosition from the first data row of the given table. Column i is read
        /// according to schema[i], so the schema must list the columns in table order. Text fields
        /// mapped from several columns are joined with a space; for example, PlantName columns
        /// holding "Acer" and "rubrum" give "Acer rubrum". Numeric fields are parsed with
        /// decimal.TryParse in the current culture; unparsable or empty values become 0, and a
        /// later column of the same numeric type overwrites an earlier one. A null table returns an
        /// empty position.
        /// </summary>
        public static Entities.DocumentPosition GenerateDocumentPositionFromRow(DataTable row, List<ColumnDataType> schema)
        {
            var docPosition = new Entities.DocumentPosition();

            if (row == null)
                return docPosition;
            for (int index = 0; index < schema.Count; index++)
            {
                switch (schema[index].DataType)
                {
                    // Columns marked None are skipped; types not listed in this switch are ignored
                    // as well.
                    case DocumentPositionDataType.None:
                        break;
                    case DocumentPositionDataType.PlantName:
                        // The first mapped column sets the name and later ones append, so empty
                        // cells still add a separating space once a name exists.
                        if (String.IsNullOrEmpty(docPosition.PositionName))
                            docPosition.PositionName = GetStringValue(row.Rows[0][index]);
                        else
                        {
                            docPosition.PositionName += " " + GetStringValue(row.Rows[0][index]);
                        }
                        break;
                    case DocumentPositionDataType.Container:
                        if (String.IsNullOrEmpty(docPosition.Container))
                            docPosition.Container = GetStringValue(row.Rows[0][index]);
                        else
                        {
                            docPosition.Container += " " + GetStringValue(row.Rows[0][index]);
                        }
                        break;
                    case DocumentPositionDataType.Size:
                        if (String.IsNullOrEmpty(docPosition.Size))
                            docPosition.Size = GetStringValue(row.Rows[0][index]);
                        else
                        {
                            docPosition.Size += " " + GetStringValue(row.Rows[0][index]);
                        }
                        break;
                    // Only the net price is stored here; the gross price is not derived at this
                    // point, and a GrossPrice column sets that field independently.
                    case DocumentPositionDataType.NetPrice:
                        decimal netPrice;
                        if (!decimal.TryParse(GetStringValue(row.Rows[0][index]), out netPrice))
                            docPosition.Price = 0;
                        else
                        {
                            docPosition.Price = netPrice;
                        }
                        break;
                    case DocumentPositionDataType.GrossPrice:
                        decimal grossPrice;
                        if (!decimal.TryParse(GetStringValue(row.Rows[0][index]), out grossPrice))
                            docPosition.GrossPrice = 0;
                        else
                        {
                            docPosition.GrossPrice = grossPrice;
                        }
                        break;
                    // Quantity follows the same rule, so a non-numeric quantity cell gives a
                    // quantity of 0, not the default of 1 used by GetNewDocumentPosition.
                    case DocumentPositionDataType.Quantity:
                        decimal quantity;
                        if (!decimal.TryParse(GetStringValue(row.Rows[0][index]), out quantity))
                            docPosition.Quantity = 0;
                        else
                        {
                            docPosition.Quantity = quantity;
                        }
                        break;
                    case DocumentPositionDataType.PurchaseNetPrice:
                        decimal netPurchasePrice;
                        if (!decimal.TryParse(GetStringValue(row.Rows[0][index]), out netPurchasePrice))
                            docPosition.PurchasePrice = 0;
                        else
                        {
                            docPosition.PurchasePrice = netPurchasePrice;
                        }
                        break;
                }
            }
            return docPosition;
        }

        /// <summary>
        /// Builds an OfferItem from the first data row of the table using the same column schema as
        /// GenerateDocumentPositionFromRow, but maps only name, container, size, net and gross
        /// retail price. Quantity and purchase price columns are ignored. The item starts with a
        /// new Plant at the default plant VAT rate and ActiveStatus 1. A null table returns that
        /// item as is, without a price recalculation or activity status.
        /// </summary>
        public static OfferItem GenerateOfferItem(DataTable row, List<ColumnDataType> schema, ProductList productList)
        {
            var offer = new OfferItem();
            offer.Product = new PlantsManagement.Entities.Plant();
            offer.Product.VatRate = (VatRateTypes)Configuration.Root["OfferItems"]["DefaultPlantVatRate"].GetValue();
            offer.ActiveStatus = 1;
            if (row == null)
                return offer;
            // Searches productList for a product whose name equals offer.ProductName, comparing
            // with string equality, so case and spacing must match exactly. A match replaces the
            // new plant; otherwise the new plant keeps a null Id.
            var plant = productList.Items.Where(prod => prod.ProductName == offer.ProductName).FirstOrDefault();
            if (plant != null)
                offer.Product = plant;
            else
            {
                offer.Product.Id = null;
            }

            // Columns are read with the same index-to-schema rule and the same space-joining of
            // repeated text columns as GenerateDocumentPositionFromRow.
            for (int index = 0; index < schema.Count; index++)
            {
                switch (schema[index].DataType)
                {
                    case DocumentPositionDataType.None:
                        break;
                    case DocumentPositionDataType.PlantName:
                        if (String.IsNullOrEmpty(offer.Product.ProductName))
                            offer.Product.ProductName = GetStringValue(row.Rows[0][index]);
                        else
                        {
                            offer.Product.ProductName += " " + GetStringValue(row.Rows[0][index]);
                        }
                        break;
                    case DocumentPositionDataType.Container:
                        if (String.IsNullOrEmpty(offer.Container))
                            offer.Container = GetStringValue(row.Rows[0][index]);
                        else
                        {
                            offer.Container += " " + GetStringValue(row.Rows[0][index]);
                        }
                        break;
                    case DocumentPositionDataType.Size:
                        if (String.IsNullOrEmpty(offer.Size))
                            offer.Size = GetStringValue(row.Rows[0][index]);
                        else
                        {
                            offer.Size += " " + GetStringValue(row.Rows[0][index]);
                        }
                        break;
                    // The net price column fills RetailPrice and the gross price column fills
                    // RetailGrossPrice; unparsable values become 0.
                    case DocumentPositionDataType.NetPrice:
                        decimal netPrice;
                        if (!decimal.TryParse(GetStringValue(row.Rows[0][index]), out netPrice))
                            offer.RetailPrice = 0;
                        else
                        {
                            offer.RetailPrice = netPrice;
                        }
                        break;
                    case DocumentPositionDataType.GrossPrice:
                        decimal grossPrice;
                        if (!decimal.TryParse(GetStringValue(row.Rows[0][index]), out grossPrice))
                            offer.RetailGrossPrice = 0;
                        else
                        {
                            offer.RetailGrossPrice = grossPrice;
                        }
                        break;
                }
            }
            // Retail prices are recalculated only after all columns are read, so the recalculation
            // sees both price columns. The item is then marked Active.
            offer.RecalculateRetailPrices();
            offer.ActivityStatus = OfferActiveTypes.Active;
            return offer;
        }
        #endregion Import

        #region Mass Payment

        /// <summary>
        /// Merges the paid amounts of saved payment documents into the document's payment entries,
        /// one entry per payment type. If a type already has several entries, they are first
        /// collapsed into the first one holding their sum, and the rest are removed. The paid value
        /// is then added to that entry. For example, Cash entries of 10 and 5 plus a saved Cash
        /// payment of 20 leave one Cash entry of 35. A type with no entry gets a new one starting
        /// at the paid value.
        /// </summary>
        public static void AddSavedPayments(Document document, IList<Document> documentPayments)        
        {
            foreach (var documentPayment in documentPayments)
            {
                if (document.PaymentsValues.Exists(pay => pay.PaymentType == documentPayment.PaymentType))
                {
                    // Collapsing first ensures the amount below is added to the single remaining
                    // entry, so no part of an earlier split is lost.
                    if (document.PaymentsValues.Count(pay => pay.PaymentType == documentPayment.PaymentType) > 1)
                    {
                        var addedValue = document.PaymentsValues.First(pay => pay.PaymentType == documentPayment.PaymentType);
                        var paymentsToRemove = document.PaymentsValues.Where(pay => pay.PaymentType == documentPayment.PaymentType).ToList();
                        // The first entry is itself part of paymentsToRemove, so the sum includes
                        // its own value, and the reference check below keeps it in the list.
                        addedValue.SetNewValue(paymentsToRemove.Sum(payVal => payVal.PaymentValue));
                        foreach (var payment in paymentsToRemove)
                        {
                            if (payment != addedValue)
                                document.PaymentsValues.Remove(payment);
                        }
                    }
                    var paymentValue = document.PaymentsValues.First(pay => pay.PaymentType == documentPayment.PaymentType);
                    paymentValue.SetNewValue(paymentValue.PaymentValue + documentPayment.PaidValue);
                }
                else
                {
                    // A null payment type becomes the enum's default value through
                    // GetValueOrDefault, and that type is used for both the entry and its display
                    // name.
                    var paymentVal = new PossiblePaymentValue
                        {
                            PaymentType = documentPayment.PaymentType.GetValueOrDefault(),
                            DisplayName = documentPayment.PaymentType.GetValueOrDefault().GetEnumDisplayString(ApplicationContext.CurrentCulture),
                            OwningDocument = document
                        };
                    paymentVal.SetNewValue(documentPayment.PaidValue);
                    document.PaymentsValues.Add(paymentVal);
                }
            }
            // As in AddPaymentTypesFromConfiguration, the document gets a new list with the same
            // entries, and its payments are recalculated afterwards.
            var paymentList = document.PaymentsValues;
            document.PaymentsValues = paymentList.ToList();
            document.RecalculatePayments(null);
        }

        #endregion

        /// <summary>
        /// Turns a table cell into text for the import helpers: null becomes an empty string,
        /// strings pass through, and other values use ToString. DBNull.Value also gives an empty
        /// string, so empty cells fail decimal parsing and import as 0.
        /// </summary>
        private static string GetStringValue(object o)
        {
            if (o == null)
                return "";

            if (!(o is string))
                return o.ToString();

            return (string) o;
        }
    }
}
