/*
 * Lets the user view and edit the fiscal printer's VAT rate slots A to G and send new rates to the
 * printer. The constructor connects through PosnetFiscalPrinterOperations and calls CashInfo. Only
 * if CashInfo returns true does it copy the printer's VatRatesAvailable values into the seven
 * properties, whose setters clamp every value. SaveCommandAction first runs VerifyInput, which
 * counts how many slots from A onward are filled without a gap. It then asks for confirmation and
 * passes that count, plus the A to F values keyed 1 to 6, to SetNewPtuCodes. A negative value
 * marks an empty slot throughout.
 */
using CalteNix.Addax.Controls;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.FiscalPrinters.Posnet;
using System.Collections.Generic;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels
{
    public class FiscalPrinterChangeVatRatesViewModel: EntityViewModel<FiscalPrinter>
    {
        #region construction
        /// <summary>
        /// When CashInfo returns false the constructor returns before reading any rate, so all
        /// seven properties keep the decimal default of 0, which VerifyInput counts as a filled
        /// slot.
        /// </summary>
        public FiscalPrinterChangeVatRatesViewModel(IReceiptService receiptService)
        {
            CurrentEntity = PosnetFiscalPrinterOperations.ConnectToPrinter(receiptService);

            if (!CurrentEntity.CashInfo())
            {
                return;
            }

            // Assigning through the properties rather than the fields applies the same clamping as
            // user input and raises a change notification for each slot.
            AValue = CurrentEntity.VatRatesAvailable["A"];
            BValue = CurrentEntity.VatRatesAvailable["B"];
            CValue = CurrentEntity.VatRatesAvailable["C"];
            DValue = CurrentEntity.VatRatesAvailable["D"];
            EValue = CurrentEntity.VatRatesAvailable["E"];
            FValue = CurrentEntity.VatRatesAvailable["F"];
            GValue = CurrentEntity.VatRatesAvailable["G"];
        }
        #endregion construction

        #region public members

        #region properties

        /// <summary>
        /// Backing fields for the seven slots; a negative value means the slot is empty, which is
        /// how VerifyInput reads it.
        /// </summary>
        private decimal aValue;
        private decimal bValue;
        private decimal cValue;
        private decimal dValue;
        private decimal eValue;
        private decimal fValue;
        private decimal gValue;

        #region AValue
        public const string AValueProperty = "AValue";
        public virtual decimal AValue
        {
            get { return this.aValue; }
            set
            {
                // The equality check compares the raw input before clamping, so entering 150 while
                // the field already holds 99 still stores 99 and raises a notification.
                if (value == this.aValue)
                {
                    return;
                }

                // Clamps to the range -1 to 99: for example 100 or 250 become 99, -0.5 or -20
                // become -1, and 23 stays 23. B to F use the same rule.
                if (value >= 100)
                {
                    aValue = 99;
                }
                else if (value < 0)
                {
                    aValue = -1;
                }
                else
                {
                    aValue = value;
                }

                this.RaisePropertyChanged(FiscalPrinterChangeVatRatesViewModel.AValueProperty);
            }
        }
        #endregion AValue

        #region BValue
        public const string BValueProperty = "BValue";
        public virtual decimal BValue
        {
            get { return this.bValue; }
            set
            {
                if (value == this.bValue)
                {
                    return;
                }

                if (value >= 100)
                {
                    bValue = 99;
                }
                else if (value < 0)
                {
                    bValue = -1;
                }
                else
                {
                    bValue = value;
                }

                this.RaisePropertyChanged(FiscalPrinterChangeVatRatesViewModel.BValueProperty);
            }
        }
        #endregion BValue
        
        #region CValue
        public const string CValueProperty = "CValue";
        public virtual decimal CValue
        {
            get { return this.cValue; }
            set
            {
                if (value == this.cValue)
                {
                    return;
                }

                if (value >= 100)
                {
                    cValue = 99;
                }
                else if (value < 0)
                {
                    cValue = -1;
                }
                else
                {
                    cValue = value;
                }

                this.RaisePropertyChanged(FiscalPrinterChangeVatRatesViewModel.CValueProperty);
            }
        }
        #endregion CValue

        #region DValue
        public const string DValueProperty = "DValue";
        public virtual decimal DValue
        {
            get { return this.dValue; }
            set
            {
                if (value == this.dValue)
                {
                    return;
                }

                if (value >= 100)
                {
                    dValue = 99;
                }
                else if (value < 0)
                {
                    dValue = -1;
                }
                else
                {
                    dValue = value;
                }

                this.RaisePropertyChanged(FiscalPrinterChangeVatRatesViewModel.DValueProperty);
            }
        }
        #endregion DValue

        #region EValue
        public const string EValueProperty = "EValue";
        public virtual decimal EValue
        {
            get { return this.eValue; }
            set
            {
                if (value == this.eValue)
                {
                    return;
                }

                if (value >= 100)
                {
                    eValue = 99;
                }
                else if (value < 0)
                {
                    eValue = -1;
                }
                else
                {
                    eValue = value;
                }

                this.RaisePropertyChanged(FiscalPrinterChangeVatRatesViewModel.EValueProperty);
            }
        }
        #endregion EValue

        #region FValue
        public const string FValueProperty = "FValue";
        public virtual decimal FValue
        {
            get { return this.fValue; }
            set
            {
                if (value == this.fValue)
                {
                    return;
                }

                if (value >= 100)
                {
                    fValue = 99;
                }
                else if (value < 0)
                {
                    fValue = -1;
                }
                else
                {
                    fValue = value;
                }

                this.RaisePropertyChanged(FiscalPrinterChangeVatRatesViewModel.FValueProperty);
            }
        }
        #endregion FValue

        #region GValue
        public const string GValueProperty = "GValue";
        public virtual decimal GValue
        {
            get { return this.gValue; }
            set
            {
                if (value == this.gValue)
                {
                    return;
                }

                // Unlike A to F, G accepts 100: only values above 100 are capped, at 100, while
                // negatives still become -1.
                if (value > 100)
                {
                    gValue = 100;
                }
                else if (value < 0)
                {
                    gValue = -1;
                }
                else
                {
                    gValue = value;
                }

                this.RaisePropertyChanged(FiscalPrinterChangeVatRatesViewModel.GValueProperty);
            }
        }
        #endregion GValue
        #endregion properties

        #region SaveCommandAction
        /// <summary>
        /// Returns false without touching the printer when VerifyInput reports a gap or the user
        /// answers No; otherwise returns true after the rates have been sent.
        /// </summary>
        public override bool SaveCommandAction()
        {
            int decCount = VerifyInput();

            if(decCount < 0)
            {
                return false;
            }

            if(!InteractionHelper.ShowConfirmationQuestion("Czy na pewno chcesz zapisać wprowadzone stawki VAT?", InteractionHelper.ConfirmationType.YesNo))
            {
                return false;
            }

            // Keys 1 to 6 map to slots A to F in order, so only those six values go into the
            // dictionary.
            Dictionary<int, decimal> newRates = new Dictionary<int, decimal>();
            newRates.Add(1, AValue);
            newRates.Add(2, BValue);
            newRates.Add(3, CValue);
            newRates.Add(4, DValue);
            newRates.Add(5, EValue);
            newRates.Add(6, FValue);

            // decCount tells SetNewPtuCodes how many leading slots are filled. With A=23, B=8 and
            // C to F at -1 it receives 2, together with all six values, including the -1 entries.
            CurrentEntity.SetNewPtuCodes(decCount, newRates);

            // CashInfo is the same call the constructor makes before reading VatRatesAvailable,
            // run again after the new rates are written.
            CurrentEntity.CashInfo();

            return true;
        }
        #endregion SaveCommandAction
        #endregion public members

        #region private members
        #region VerifyInput
        /// <summary>
        /// Walks A to F in order and returns the number of leading slots holding 0 or more. If a
        /// filled slot follows an empty one, it shows a warning and returns -1. Example: A=23, B=8,
        /// C=5 and the rest -1 returns 3. A=23, B=-1, C=5 fails at C, because decimalCount is still
        /// 1, not 2. All six at -1 returns 0, which SaveCommandAction accepts.
        /// </summary>
        private int VerifyInput()
        {
            int decimalCount = 0;
            if (AValue >= 0)
            {
                decimalCount = 1;
            }

            // Each step advances only if the slot is filled and every earlier slot was filled too;
            // a filled slot that cannot advance means there is a gap before it, which the warning
            // reports.
            if (BValue >= 0 && decimalCount == 1)
            {
                decimalCount = 2;
            }
            else
            {
                if (BValue >= 0)
                {
                    InteractionHelper.ShowWarningMessage("Stawki VAT należy wprowadzać wypełniając kolejne pola bez przerw.");
                    return -1;
                }
            }

            if (CValue >= 0 && decimalCount == 2)
            {
                decimalCount = 3;
            }
            else
            {
                if (CValue >= 0)
                {
                    InteractionHelper.ShowWarningMessage("Stawki VAT należy wprowadzać wypełniając kolejne pola bez przerw.");
                    return -1;
                }
            }

            if (DValue >= 0 && decimalCount == 3)
            {
                decimalCount = 4;
            }
            else
            {
                if (DValue >= 0)
                {
                    InteractionHelper.ShowWarningMessage("Stawki VAT należy wprowadzać wypełniając kolejne pola bez przerw.");
                    return -1;
                }
            }

            if (EValue >= 0 && decimalCount == 4)
            {
                decimalCount = 5;
            }
            else
            {
                if (EValue >= 0)
                {
                    InteractionHelper.ShowWarningMessage("Stawki VAT należy wprowadzać wypełniając kolejne pola bez przerw.");
                    return -1;
                }
            }

            if (FValue >= 0 && decimalCount == 5)
            {
                decimalCount = 6;
            }
            else
            {
                if (FValue >= 0)
                {
                    InteractionHelper.ShowWarningMessage("Stawki VAT należy wprowadzać wypełniając kolejne pola bez przerw.");
                    return -1;
                }
            }

            return decimalCount;
        }
        #endregion VerifyInput
        #endregion private members
    }
}
