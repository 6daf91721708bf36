/*
 * Reads the receipt header from the fiscal printer into five editable lines, each with a bold
 * flag, and writes the edited lines back. GetHeaderFromPrinter splits the printer's header on
 * newline characters. GetHeaderLine then maps up to five of those lines onto the Line1 to Line5
 * properties, treating a 0x0E character in a line as its bold marker and removing it from the
 * text. SaveCommandAction rebuilds the header in the same format, prefixing bold lines with 0x0E
 * and ending each with a newline, then trims it and sends it. The bold setters also adjust the
 * length limit of the matching text box in the displaying FiscalReceiptHeaderView, so that window
 * must be attached before any bold flag is set.
 */
using System.Windows;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Controls;
using System.Text;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.FiscalPrinters.Posnet;

namespace CalteNix.Addax.Plus.FiscalPrinters.Views.ViewModels
{
    public class FiscalReceiptHeaderViewModel:EntityViewModel<FiscalPrinter>
    {
        #region construction
        /// <summary>
        /// The header is not read here; GetHeaderFromPrinter has to be called separately, after
        /// DisplayingWindow is set, because it may set bold flags.
        /// </summary>
        public FiscalReceiptHeaderViewModel(IReceiptService receiptService)
        {
            CurrentEntity = PosnetFiscalPrinterOperations.ConnectToPrinter(receiptService);
            CurrentEntity.RefreshStatus();
        }
        #endregion construction

        #region public members
        #region methods

        #region GetHeaderFromPrinter
        /// <summary>
        /// Lines beyond the fifth are ignored. When the printer returns fewer than five lines, the
        /// remaining Line properties and bold flags keep whatever they held before. For example, a
        /// two-line header whose first line contains 0x0E sets Line1IsBold and fills only Line1Text
        /// and Line2Text.
        /// </summary>
        public void GetHeaderFromPrinter()
        {
            ReceiptHeader = CurrentEntity.GetHeader();
            string[] splitLines = ReceiptHeader.Split('\n');

            // GetHeaderLine already sets Line2Text to Line5Text with 0x0E removed, and the
            // assignments below set the same values, also with 0x0E removed.
            GetHeaderLine(splitLines);

            if (splitLines.Length > 1)
                Line2Text = splitLines[1].Replace("\x0E", "");

            if (splitLines.Length > 2)
                Line3Text = splitLines[2].Replace("\x0E", "");

            if (splitLines.Length > 3)
                Line4Text = splitLines[3].Replace("\x0E", "");

            if (splitLines.Length > 4)
                Line5Text = splitLines[4].Replace("\x0E", "");
        }
        #endregion GetHeaderFromPrinter
        #endregion methods

        #region properties

        #region ReceiptHeader
        /// <summary>
        /// Holds the raw header exactly as returned by GetHeader, with the bold markers still in
        /// it; SaveCommandAction builds its output from the Line properties, not from this value.
        /// </summary>
        private string receiptHeader;
        public const string ReceiptHeaderProperty = "ReceiptHeader";

        public virtual string ReceiptHeader
        {
            get { return this.receiptHeader; }
            set
            {
                if (value == this.receiptHeader)
                {
                    return;
                }
                this.receiptHeader = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.ReceiptHeaderProperty);
            }
        }
        #endregion ReceiptHeader

        #region Line[..]IsBold
        #region Line1IsBold
        private bool line1IsBold;
        public const string Line1IsBoldProperty = "Line1IsBold";
        /// <summary>
        /// The MaxLength update runs before the equality check, so the text box limit is applied on
        /// every assignment: 20 characters when bold, 40 otherwise. DisplayingWindow must be a
        /// FiscalReceiptHeaderView at that point, or the cast throws. Line2IsBold to Line5IsBold do
        /// the same for their own text boxes.
        /// </summary>
        public virtual bool Line1IsBold
        {
            get { return this.line1IsBold; }
            set
            {
                ((FiscalReceiptHeaderView)DisplayingWindow).Line1TextBox.MaxLength = value ? 20 : 40;

                if (value == this.line1IsBold)
                {
                    return;
                }

                this.line1IsBold = value;

                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line1IsBoldProperty);
            }
        }
        #endregion Line1IsBold

        #region Line2IsBold
        private bool line2IsBold;
        public const string Line2IsBoldProperty = "Line2IsBold";
        public virtual bool Line2IsBold
        {
            get { return this.line2IsBold; }
            set
            {
                ((FiscalReceiptHeaderView)DisplayingWindow).Line2TextBox.MaxLength = value ? 20 : 40;

                if (value == this.line2IsBold)
                {
                    return;
                }

                this.line2IsBold = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line2IsBoldProperty);
            }
        }
        #endregion Line2IsBold

        #region Line3IsBold
        private bool line3IsBold;
        public const string Line3IsBoldProperty = "Line3IsBold";
        public virtual bool Line3IsBold
        {
            get { return this.line3IsBold; }
            set
            {
                ((FiscalReceiptHeaderView)DisplayingWindow).Line3TextBox.MaxLength = value ? 20 : 40;

                if (value == this.line3IsBold)
                {
                    return;
                }

                this.line3IsBold = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line3IsBoldProperty);
            }
        }
        #endregion Line3IsBold

        #region Line4IsBold
        private bool line4IsBold;
        public const string Line4IsBoldProperty = "Line4IsBold";
        public virtual bool Line4IsBold
        {
            get { return this.line4IsBold; }
            set
            {
                ((FiscalReceiptHeaderView)DisplayingWindow).Line4TextBox.MaxLength = value ? 20 : 40;

                if (value == this.line4IsBold)
                {
                    return;
                }

                this.line4IsBold = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line4IsBoldProperty);
            }
        }
        #endregion Line4IsBold

        #region Line5IsBold
        private bool line5IsBold;
        public const string Line5IsBoldProperty = "Line5IsBold";
        public virtual bool Line5IsBold
        {
            get { return this.line5IsBold; }
            set
            {
                ((FiscalReceiptHeaderView)DisplayingWindow).Line5TextBox.MaxLength = value ? 20 : 40;

                if (value == this.line5IsBold)
                {
                    return;
                }

                this.line5IsBold = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line5IsBoldProperty);
            }
        }
        #endregion Line5IsBold
        #endregion Line[..]IsBold

        #region Line[..]Text
        #region Line1Text
        /// <summary>
        /// Holds the line text without the 0x0E marker; the line's bold state is kept only in
        /// Line1IsBold.
        /// </summary>
        private string line1Text;
        public const string Line1TextProperty = "Line1Text";
        public virtual string Line1Text
        {
            get { return this.line1Text; }
            set
            {
                if (value == this.line1Text)
                {
                    return;
                }
                this.line1Text = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line1TextProperty);
            }
        }
        #endregion Line1Text

        #region Line2Text
        private string line2Text;
        public const string Line2TextProperty = "Line2Text";
        public virtual string Line2Text
        {
            get { return this.line2Text; }
            set
            {
                if (value == this.line2Text)
                {
                    return;
                }

                this.line2Text = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line2TextProperty);
            }
        }
        #endregion Line2Text

        #region Line3Text
        private string line3Text;
        public const string Line3TextProperty = "Line3Text";
        public virtual string Line3Text
        {
            get { return this.line3Text; }
            set
            {
                if (value == this.line3Text)
                {
                    return;
                }

                this.line3Text = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line3TextProperty);
            }
        }
        #endregion Line3Text

        #region Line4Text
        private string line4Text;
        public const string Line4TextProperty = "Line4Text";
        public virtual string Line4Text
        {
            get { return this.line4Text; }
            set
            {
                if (value == this.line4Text)
                {
                    return;
                }

                this.line4Text = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line4TextProperty);
            }
        }
        #endregion Line4Text

        #region Line5Text
        private string line5Text;
        public const string Line5TextProperty = "Line5Text";
        public virtual string Line5Text
        {
            get { return this.line5Text; }
            set
            {
                if (value == this.line5Text)
                {
                    return;
                }
                this.line5Text = value;
                this.RaisePropertyChanged(FiscalReceiptHeaderViewModel.Line5TextProperty);
            }
        }
        #endregion Line5Text
        #endregion Line[..]Text
        #endregion properties
        #endregion public members

        #region private members
        #region methods

        #region GetHeaderLine
        /// <summary>
        /// Handles the lines in order and returns at the first index the array lacks, so a one-line
        /// array sets only Line1. A marker anywhere in a line, not just at its start, sets the bold
        /// flag. Flags are only ever set to true here, never cleared, so a flag set earlier stays
        /// set even when the new line has no marker.
        /// </summary>
        private void GetHeaderLine(string[] lines)
        {
            if (lines.Length < 1)
                return;
            
            if (lines[0].Contains("\x0E")) 
                Line1IsBold = true;
            
            Line1Text = lines[0].Replace("\x0E", "");

            if (lines.Length < 2)
                return;
            
            if (lines[1].Contains("\x0E")) 
                Line2IsBold = true; 
            
            Line2Text = lines[1].Replace("\x0E", "");
            
            if (lines.Length < 3) 
                return;
            
            if (lines[2].Contains("\x0E")) 
                Line3IsBold = true;
            
            Line3Text = lines[2].Replace("\x0E", "");

            if (lines.Length < 4)
                return;

            if (lines[3].Contains("\x0E")) 
                Line4IsBold = true;
            
            Line4Text = lines[3].Replace("\x0E", "");

            if (lines.Length < 5)
                return;
            
            if (lines[4].Contains("\x0E")) 
                Line5IsBold = true;
            
            Line5Text = lines[4].Replace("\x0E", "");
        } 
        #endregion GetHeaderLine
        #endregion methods
        #endregion private members

        #region SaveCommandAction
        /// <summary>
        /// Returns false without writing when the user answers No; otherwise sends the header
        /// rebuilt from the current Line properties and returns true.
        /// </summary>
        public override bool SaveCommandAction()
        {
            if (!InteractionHelper.ShowConfirmationQuestion("Czy zapisać nowy nagłówek paragonu?", InteractionHelper.ConfirmationType.YesNo))
            {
                return false;
            }

            StringBuilder newHeader = new StringBuilder();
            AddLineToHeader(newHeader, Line1IsBold, Line1Text);
            AddLineToHeader(newHeader, Line2IsBold, Line2Text);
            AddLineToHeader(newHeader, Line3IsBold, Line3Text);
            AddLineToHeader(newHeader, Line4IsBold, Line4Text);
            AddLineToHeader(newHeader, Line5IsBold, Line5Text);

            CurrentEntity.SetNewHeader(newHeader.ToString().Trim());

            return true;
        }
        #endregion SaveCommandAction

        #region private members
        #region methods
        /// <summary>
        /// Concatenating a null content yields an empty string, so an unset line still contributes
        /// its newline and keeps the positions of the lines after it.
        /// </summary>
        private void AddLineToHeader(StringBuilder newHeader, bool isBold, string content)
        {
            if (isBold)
                newHeader.Append('\x0E');

            newHeader.Append(content + "\n");
        }
        #endregion methods
        #endregion private members
    }
}
