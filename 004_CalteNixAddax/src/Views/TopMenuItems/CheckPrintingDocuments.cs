/*
 * Adds a Help menu item that prints a sample sale document, so printing can be checked without
 * real data. On click it builds an unsaved Document in memory with the owner contractor on both
 * sides, one cash payment and two positions. It passes that document to a fresh print options view
 * and then shows the view as a modal dialog. No access right is required.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using MessageBox = System.Windows.MessageBox;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Printing.Views;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;
using Autofac;
using CalteNix.Addax.Additional;
using CalteNix.Addax.Views.ViewCreators;




namespace CalteNix.Addax.Views.TopMenuItems
{

    #region Pozycja - Sprawdzanie wszystkich dokumentów

    class CheckPrintingDocuments : TopMenuItem
    {
        private Func<PrintOptionsView> createPrintOptionsView;

        public CheckPrintingDocuments(Func<PrintOptionsView> createPrintOptionsView)
        {
            this.createPrintOptionsView = createPrintOptionsView;
        }

        public override TopMenuGroups MenuGroup
        {
            get { return TopMenuGroups.Help; }
        }

        public override int MenuOrder
        {
            get { return 10; }
        }

        public override MenuItem Content
        {
            get
            {
                MenuItem res = new MenuItem() { Header = GeneralViewStrings.ResourceManager.GetString("CheckPrintingDocuments", ApplicationContext.CurrentCulture) };
                res.Click += (object sender, RoutedEventArgs args) =>
                                {
                                    // The header totals agree with the positions: TotalValue 1000
                                    // is the prices 400 and 600 added together. Nothing is marked
                                    // as paid, and the payment time falls five days after the
                                    // click.
                                    Document newDoc = new Document()
                                    {
                                        DocumentType = (int)DocumentTypes.SaleDocument,
                                        DocumentSubtype = (int)BillTypes.Normal,
                                        DocumentNumber = "RS/1/1/2014",
                                        ReceiverContractor = PersonalData.OwnerContractor,
                                        SourceContractor = PersonalData.OwnerContractor,
                                        Remarks = "Nieważny przykładowy dokument.",
                                        TotalValue = 1000,
                                        TotalPaidValue = 0,
                                        PaymentTime = DateTime.Now.AddDays(5),
                                        CreationTime = DateTime.Now,
                                        SaleTime = DateTime.Now,
                                        User = ApplicationContext.CurrentUser
                                    };
                                    // The initializer above does not set these collections, so
                                    // they are assigned here before the payment and positions are
                                    // added.
                                    newDoc.Positions = new ObservableCollection<DocumentPosition>();
                                    newDoc.PaymentsValues = new List<PossiblePaymentValue>();
                                    // The payment entry points back to newDoc through
                                    // OwningDocument, as each position does through Document, so
                                    // the object graph is linked both ways before printing.
                                    newDoc.PaymentsValues.Add(new PossiblePaymentValue() { PaymentType = PaymentTypes.Cash, DisplayName = EnumHelper.GetEnumDisplayString(PaymentTypes.Cash, ApplicationContext.CurrentCulture), OwningDocument = newDoc });
                                    // Single finds the cash entry just added and sets it to the
                                    // full 1000. It would throw if the list held no cash entry or
                                    // more than one.
                                    newDoc.PaymentsValues.Single(pa => pa.PaymentType == PaymentTypes.Cash).PaymentValue = 1000;
                                    // Positions are numbered 1 and 2 in the order they are added.
                                    // Both use the 23 percent VAT rate and the piece unit, and
                                    // their prices of 400 and 600 make up TotalValue.
                                    newDoc.Positions.Add(new DocumentPosition()
                                    {
                                        Container = "pojemnik C2",
                                        Size = "Średni",
                                        Discount = 20,
                                        Document = newDoc,
                                        GrossPrice = 400,
                                        Quantity = 1,
                                        Price = 400,
                                        VatRate = VatRateTypes.Vat23Perc,
                                        MeasureUnit = MeasureUnitTypes.Piece,
                                        PositionCode = "kod pozycji",
                                        PositionName = " produkt1",
                                        PositionNumber = 1
                                    });
                                    newDoc.Positions.Add(new DocumentPosition()
                                    {
                                        Container = "pojemnik 3",
                                        Size = "200-250",
                                        Discount = 0,
                                        Document = newDoc,
                                        GrossPrice = 600,
                                        Price = 600,
                                        Quantity = 1,
                                        VatRate = VatRateTypes.Vat23Perc,
                                        MeasureUnit = MeasureUnitTypes.Piece,
                                        PositionCode = "kod pozycji 2",
                                        PositionName = " produkt2",
                                        PositionNumber = 2
                                    });

                                    // Print receives the sample document before ShowDialog opens
                                    // the view modally. The click handler returns only after the
                                    // dialog is closed.
                                    var po = createPrintOptionsView();
                                    po.Print(newDoc);
                                    po.ShowDialog();
                                };
                return res;
            }
        }

        /// <summary>
        /// Returning null makes TopMenuCreator show this item to every user, with no access check.
        /// </summary>
        public override CalteNix.Addax.AccessRights.AccessRight RequiredAccessRight
        {
            get { return null; }
        }

    }

    #endregion

}
