using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using CalteNix.Addax.Config;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Plus.Database;
using CalteNix.Addax.Plus.FiscalPrinters.Tools;
using CalteNix.Addax.Tools;
using log4net;

namespace CalteNix.Addax.Plus.FiscalPrinters.Posnet
{
    /// <summary>
    /// Posnet fiscal printer on a serial port, driven with the Posnet Thermal protocol. A command
    /// goes out as one frame: ESC P, the numeric parameters separated by ';', the two-character
    /// command, the text fields (each ended by CR) and the amounts (each ended by '/'), a checksum
    /// of two hex digits and ESC \. After a command the status byte (ENQ) tells whether the
    /// printer accepted it.
    /// </summary>
    public class PosnetFiscalPrinterOperations : FiscalPrinter
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(PosnetFiscalPrinterOperations));

        #region protocol

        private const byte Esc = 0x1B;
        private const byte Enq = 0x05;
        private const byte Dle = 0x10;
        private const byte Bel = 0x07;
        private const byte Cr = 0x0D;
        private const byte HeaderEnd = 0xFF;

        // Status byte answering ENQ: 0x60 plus these bits.
        private const int FiscalModeBit = 0x08;
        private const int CommandSuccessBit = 0x04;
        private const int TransactionModeBit = 0x02;
        private const int TransactionSuccessBit = 0x01;

        // Status byte answering DLE: 0x70 plus these bits.
        private const int OnlineBit = 0x04;
        private const int PaperEndBit = 0x02;
        private const int MechanicalErrorBit = 0x01;

        internal const string BeginTransactionCommand = "$h";
        internal const string TransactionLineCommand = "$l";
        internal const string EndTransactionCommand = "$e";
        internal const string SetVatRatesCommand = "$p";
        internal const string SetHeaderCommand = "$f";
        internal const string HeaderRequestCommand = "#u";
        internal const string CashInfoRequestCommand = "#s";
        internal const string VersionRequestCommand = "#v";
        internal const string LoginCommand = "#p";
        internal const string FeedCommand = "#l";
        internal const string DailyReportCommand = "#r";
        internal const string PeriodicReportCommand = "#o";
        internal const string ErrorNumberRequestCommand = "#n";

        /// <summary>
        /// The printer's VAT rate letters in slot order.
        /// </summary>
        internal static readonly string[] VatLetters = { "A", "B", "C", "D", "E", "F", "G" };

        /// <summary>
        /// Rate code the printer uses for a VAT exempt (zw) slot.
        /// </summary>
        internal const decimal VatExemptCode = 100m;

        /// <summary>
        /// Rate code the printer uses for an unused slot.
        /// </summary>
        internal const decimal VatUnusedCode = 101m;

        #endregion protocol

        /// <summary>
        /// Milliseconds to wait for the printer's answer.
        /// </summary>
        private const int ReadTimeout = 3000;

        /// <summary>
        /// The serial port opens only once, so the printer windows opened from one another share
        /// the connection until it is disconnected.
        /// </summary>
        private static PosnetFiscalPrinterOperations connectedPrinter;

        private Stream port;
        private SerialPort serialPort;
        private readonly IReceiptService receiptService;
        private readonly ConfigNode printSettings;

        private int receiptLineNumber;
        private decimal receiptLinesTotal;

        /// <summary>
        /// Printer talking over the given stream; receiptService and printSettings (the
        /// FiscalPrinterConfiguration.PrintSettings node) may be null when the report dates are
        /// not to be kept.
        /// </summary>
        public PosnetFiscalPrinterOperations(Stream port, IReceiptService receiptService = null, ConfigNode printSettings = null)
        {
            this.port = port;
            this.receiptService = receiptService;
            this.printSettings = printSettings;
        }

        /// <summary>
        /// Opens the serial port named in FiscalPrinterConfiguration.ConnectionSettings (PortName,
        /// BaudRateValue, UseFlowControl) and asks the printer for its status. Returns null when the
        /// configuration has no fiscal printer settings; when the port cannot be opened or the
        /// printer does not answer, the printer comes back with Connected false.
        /// </summary>
        public static PosnetFiscalPrinterOperations ConnectToPrinter(IReceiptService receiptService)
        {
            if (connectedPrinter != null)
                return connectedPrinter;

            if (!Configuration.Root.HasChild("FiscalPrinterConfiguration"))
                return null;

            var fiscalPrinterConfiguration = Configuration.Root["FiscalPrinterConfiguration"];
            var connectionSettings = fiscalPrinterConfiguration["ConnectionSettings"];

            var serialPort = new SerialPort(
                connectionSettings["PortName"].GetValue().ToString(),
                int.Parse(connectionSettings["BaudRateValue"].GetValue().ToString(), CultureInfo.InvariantCulture),
                Parity.None, 8, StopBits.One)
            {
                Handshake = (bool)connectionSettings["UseFlowControl"].GetValue() ? Handshake.RequestToSend : Handshake.None,
                ReadTimeout = ReadTimeout,
                WriteTimeout = ReadTimeout
            };

            var printer = new PosnetFiscalPrinterOperations(null, receiptService, fiscalPrinterConfiguration["PrintSettings"]);
            try
            {
                serialPort.Open();
            }
            catch (Exception e)
            {
                Log.Error("Fiscal printer port could not be opened", e);
                printer.ErrorOccurred = true;
                printer.ErrorDescription = e.Message;
                return printer;
            }

            printer.serialPort = serialPort;
            printer.port = serialPort.BaseStream;
            connectedPrinter = printer;
            printer.RefreshStatus();
            return printer;
        }

        #region FiscalPrinter

        public override bool RefreshStatus()
        {
            int deviceStatus = SendStatusRequest(Dle);
            Connected = deviceStatus >= 0;
            if (!Connected)
            {
                Online = false;
                return false;
            }

            Online = (deviceStatus & OnlineBit) != 0;
            ErrorOccurred = (deviceStatus & (PaperEndBit | MechanicalErrorBit)) != 0;
            if ((deviceStatus & PaperEndBit) != 0)
                ErrorDescription = "Brak papieru w drukarce fiskalnej.";
            else if ((deviceStatus & MechanicalErrorBit) != 0)
                ErrorDescription = "Błąd mechanizmu drukarki fiskalnej.";

            ReadTransactionStatus();
            return Online && !ErrorOccurred;
        }

        public override bool PreparePrinter()
        {
            if (!RefreshStatus())
                return false;

            // A receipt left open (e.g. by a broken connection) blocks the printer.
            if (TransactionMode)
                CancelReceipt();

            GetProtocolInfo();
            LoginCashier();
            if (!CashInfo())
                return false;

            // The printer refuses a receipt on a new day until the last day's daily report is made.
            Document lastPrintedReceipt = receiptService == null ? null : receiptService.GetLastPrintedReceipt();
            if (lastPrintedReceipt != null && printSettings != null && lastPrintedReceipt.PrintTime.HasValue &&
                lastPrintedReceipt.PrintTime.Value.Date < DateTime.Today &&
                (DateTime)printSettings["LastDailyReportDate"].GetValue() < lastPrintedReceipt.PrintTime.Value.Date)
            {
                if (InteractionHelper.ShowConfirmationQuestion(
                    string.Format("Nie wykonano raportu dobowego za dzień {0:d}. Czy wykonać go teraz?", lastPrintedReceipt.PrintTime.Value),
                    InteractionHelper.ConfirmationType.YesNo))
                {
                    DailyReport();
                }
            }

            return RefreshStatus();
        }

        public override void Disconnect()
        {
            if (connectedPrinter == this)
                connectedPrinter = null;
            if (serialPort != null)
                serialPort.Close();
            else if (port != null)
                port.Dispose();
            port = null;
            serialPort = null;
            Connected = false;
        }

        public override bool BeginReceipt()
        {
            receiptLineNumber = 0;
            receiptLinesTotal = 0;
            if (VatRatesAvailable == null && !CashInfo())
                return false;
            return SendCommand("0", BeginTransactionCommand, new string[0], new string[0]);
        }

        public override bool ReceiptLine(DocumentPosition positionToPrint)
        {
            string vatLetter = GetVatLetter(positionToPrint.VatRate);
            if (vatLetter == null)
            {
                ErrorOccurred = true;
                ErrorDescription = FiscalPrinterStrings.MissingVatRateOnPrinterFormat(positionToPrint.VatRate.GetEnumDisplayString(FiscalPrinterStrings.Culture));
                return false;
            }

            string name = string.IsNullOrEmpty(positionToPrint.FiscalName) ? positionToPrint.PositionName : positionToPrint.FiscalName;
            if (name != null && name.Length > 40)
                name = name.Substring(0, 40);

            // The line goes out at the discounted gross unit price with the position's value.
            decimal price = Math.Round(positionToPrint.GrossPrice * (100 - positionToPrint.Discount) / 100, 2);
            decimal gross = positionToPrint.TotalValue;
            receiptLineNumber++;
            if (!SendCommand(receiptLineNumber.ToString(CultureInfo.InvariantCulture), TransactionLineCommand,
                new[] { name, FormatQuantity(positionToPrint.Quantity) },
                new[] { vatLetter, FormatAmount(price), FormatAmount(gross) }))
                return false;

            receiptLinesTotal += gross;
            return true;
        }

        public override bool EndReceipt(decimal totalSummary, string documentNumber)
        {
            return SendEndTransaction(totalSummary, totalSummary, documentNumber);
        }

        /// <summary>
        /// Closes the receipt with the sum the customer paid (the document's payments, or its total
        /// when none is entered). A difference between the printed lines and the document's total
        /// (discounts) goes out as the receipt's discount.
        /// </summary>
        public override bool EndReceiptPayments(Document document)
        {
            decimal paid = document.PaymentsValues == null ? 0 : document.PaymentsValues.Sum(pv => pv.PaymentValue);
            if (paid <= 0)
                paid = document.TotalValue;
            return SendEndTransaction(document.TotalValue, paid, document.DocumentNumber);
        }

        public override bool CancelReceipt()
        {
            bool result = SendCommand("0", EndTransactionCommand, new string[0], new string[0]);
            receiptLineNumber = 0;
            receiptLinesTotal = 0;
            return result;
        }

        /// <summary>
        /// Reads the VAT rates, the number of receipts, the totalizers, the cash state and the
        /// register's unique number.
        /// </summary>
        public override bool CashInfo()
        {
            PosnetFrame answer = SendRequest(CashInfoRequestCommand);
            if (answer == null)
                return false;

            string[] fields = answer.Body.Split('/');
            var vatRates = new Dictionary<string, decimal>();
            var totalizers = new Dictionary<string, decimal>();
            for (int i = 0; i < VatLetters.Length; i++)
            {
                decimal rate = ParseAmount(fields[i]);
                // The view models mark an unused slot with -1.
                vatRates.Add(VatLetters[i], rate == VatUnusedCode ? -1 : rate);
                totalizers.Add(VatLetters[i], ParseAmount(fields[VatLetters.Length + 1 + i]));
            }
            VatRatesAvailable = vatRates;
            NumberOfPrintedReceipts = ParseAmount(fields[VatLetters.Length]);
            TotalizersState = totalizers;
            CashState = ParseAmount(fields[2 * VatLetters.Length + 1]);
            CashRegisterNumber = fields[2 * VatLetters.Length + 2].TrimEnd('\r');
            return true;
        }

        public override void GetProtocolInfo()
        {
            PosnetFrame answer = SendRequest(VersionRequestCommand);
            if (answer == null)
                return;

            string[] fields = answer.Body.Split('/');
            PrinterName = fields[0];
            if (fields.Length > 1)
                CommunicationProtocolVersion = fields[1];
        }

        public override void LoginCashier()
        {
            CashierName = FiscalHelper.GetCashierName();
            SendCommand("0", LoginCommand, new[] { CashierName, CashRegisterNumber ?? "" }, new string[0]);
        }

        /// <summary>
        /// Sets the first amount rates: key 1 is slot A, key 2 slot B and so on.
        /// </summary>
        public override void SetNewPtuCodes(int amount, Dictionary<int, decimal> newPtuCodes)
        {
            var rates = new List<string>();
            for (int i = 1; i <= amount; i++)
                rates.Add(FormatAmount(newPtuCodes[i]));
            SendCommand(amount.ToString(CultureInfo.InvariantCulture), SetVatRatesCommand, new string[0], rates.ToArray());
        }

        public override void MovePaper(int lines)
        {
            SendCommand(lines.ToString(CultureInfo.InvariantCulture), FeedCommand, new string[0], new string[0]);
        }

        /// <summary>
        /// The printer's paper saving is set on the printer itself; the protocol gives no command
        /// for it.
        /// </summary>
        public override bool PaperSaving(bool enabled)
        {
            return NotSupported();
        }

        public override void RingBell()
        {
            Write(new[] { Bel });
        }

        /// <summary>
        /// Lines are separated by '\n'; a line holding 0x0E is printed bold.
        /// </summary>
        public override void SetNewHeader(string header)
        {
            var body = new List<byte>(Encode(header));
            body.Add(HeaderEnd);
            Write(BuildFrame("0", SetHeaderCommand, body));
            ReadTransactionStatus();
        }

        public override string GetHeader()
        {
            PosnetFrame answer = SendRequest(HeaderRequestCommand);
            if (answer == null)
                return "";
            int end = answer.Body.IndexOf((char)HeaderEnd);
            return end < 0 ? answer.Body : answer.Body.Substring(0, end);
        }

        /// <summary>
        /// Asks for the number of the printer's last error and puts it into ErrorDescription.
        /// </summary>
        public override bool SendErrRepeat()
        {
            PosnetFrame answer = SendRequest(ErrorNumberRequestCommand);
            if (answer == null)
                return false;
            ErrorOccurred = answer.Parameters != "0";
            ErrorDescription = ErrorOccurred ? string.Format("Błąd drukarki fiskalnej nr {0}.", answer.Parameters) : null;
            return true;
        }

        public override bool DailyReport()
        {
            DateTime today = DateTime.Today;
            if (!SendCommand(FormatDate(today), DailyReportCommand, new[] { CashierName ?? "", CashRegisterNumber ?? "" }, new string[0]))
                return false;
            SaveReportDate("LastDailyReportDate");
            return true;
        }

        public override bool PeriodicReport(DateTime beginDate, DateTime endDate, ReportTypes reportType)
        {
            string parameters = FormatDate(beginDate) + ";" + FormatDate(endDate) + ";" + ((int)reportType).ToString(CultureInfo.InvariantCulture);
            if (!SendCommand(parameters, PeriodicReportCommand, new[] { CashierName ?? "", CashRegisterNumber ?? "" }, new string[0]))
                return false;
            if (reportType == ReportTypes.MonthlyReport || reportType == ReportTypes.MonthlySalesReport)
                SaveReportDate("LastMonthlyReportDate");
            return true;
        }

        /// <summary>
        /// The program prints invoices on paper; the fiscal printer prints receipts only.
        /// </summary>
        public override bool BeginInvoice(Document invoice, int numberOfCopies)
        {
            return NotSupported();
        }

        public override bool InvoiceLine(DocumentPosition documentPosition)
        {
            return NotSupported();
        }

        public override bool EndInvoice(decimal totalSummary, decimal totalPayments, string documentNumber)
        {
            return NotSupported();
        }

        public override bool CancelInvoice()
        {
            return NotSupported();
        }

        #endregion FiscalPrinter

        #region private members

        private bool NotSupported()
        {
            ErrorOccurred = true;
            ErrorDescription = "Drukarka fiskalna nie obsługuje tej operacji.";
            return false;
        }

        private bool SendEndTransaction(decimal total, decimal paid, string documentNumber)
        {
            decimal discount = receiptLinesTotal > total ? receiptLinesTotal - total : 0;
            string[] texts = string.IsNullOrEmpty(documentNumber)
                ? new[] { CashRegisterNumber ?? "" }
                : new[] { CashRegisterNumber ?? "", documentNumber };
            // Parameters: 1 closes the receipt, then the number of additional lines.
            bool result = SendCommand("1;" + (texts.Length - 1).ToString(CultureInfo.InvariantCulture), EndTransactionCommand, texts,
                new[] { FormatAmount(paid), FormatAmount(total), FormatAmount(discount) });
            receiptLineNumber = 0;
            receiptLinesTotal = 0;
            return result;
        }

        /// <summary>
        /// Letter of the printer's slot holding the position's rate, or null when no slot holds it.
        /// </summary>
        private string GetVatLetter(VatRateTypes vatRate)
        {
            decimal rate = vatRate == VatRateTypes.VatFree ? VatExemptCode : (vatRate.GetVatRateMultiplier() - 1) * 100;
            return VatRatesAvailable.Where(vr => vr.Value == rate).Select(vr => vr.Key).OrderBy(key => key).FirstOrDefault();
        }

        private void SaveReportDate(string settingName)
        {
            if (printSettings == null)
                return;
            printSettings[settingName].SetValue(DateTime.Today);
            Configuration.Save();
        }

        /// <summary>
        /// Sends a command and reads whether the printer accepted it; on refusal the error number
        /// is read.
        /// </summary>
        private bool SendCommand(string parameters, string command, string[] texts, string[] amounts)
        {
            var body = new List<byte>();
            foreach (var text in texts)
            {
                body.AddRange(Encode(text));
                body.Add(Cr);
            }
            foreach (var amount in amounts)
            {
                body.AddRange(Encode(amount));
                body.Add((byte)'/');
            }

            if (!Write(BuildFrame(parameters, command, body)))
                return false;
            if (!ReadTransactionStatus())
                return false;
            if (!LastCommandSuccess)
                SendErrRepeat();
            return LastCommandSuccess;
        }

        private PosnetFrame SendRequest(string command)
        {
            if (!Write(BuildFrame("0", command, new List<byte>())))
                return null;
            PosnetFrame answer = ReadFrame();
            if (answer == null)
            {
                ErrorOccurred = true;
                ErrorDescription = "Drukarka fiskalna nie odpowiada.";
            }
            return answer;
        }

        /// <summary>
        /// Reads the ENQ status byte into the transaction properties; false when nothing answers.
        /// </summary>
        private bool ReadTransactionStatus()
        {
            int status = SendStatusRequest(Enq);
            if (status < 0)
            {
                LastCommandSuccess = false;
                ErrorOccurred = true;
                ErrorDescription = "Drukarka fiskalna nie odpowiada.";
                return false;
            }
            FiscalMode = (status & FiscalModeBit) != 0;
            LastCommandSuccess = (status & CommandSuccessBit) != 0;
            TransactionMode = (status & TransactionModeBit) != 0;
            LastTransactionSuccess = (status & TransactionSuccessBit) != 0;
            return true;
        }

        private int SendStatusRequest(byte request)
        {
            if (!Write(new[] { request }))
                return -1;
            return ReadByte();
        }

        /// <summary>
        /// ESC P, parameters, command, body, checksum, ESC \. The checksum is the XOR of every byte
        /// from the parameters to the end of the body, starting from 0xFF, as two hex digits.
        /// </summary>
        internal static byte[] BuildFrame(string parameters, string command, IList<byte> body)
        {
            var content = new List<byte>(Encoding.ASCII.GetBytes(parameters + command));
            content.AddRange(body);

            byte checksum = 0xFF;
            foreach (var b in content)
                checksum ^= b;

            var frame = new List<byte> { Esc, (byte)'P' };
            frame.AddRange(content);
            frame.AddRange(Encoding.ASCII.GetBytes(checksum.ToString("X2")));
            frame.Add(Esc);
            frame.Add((byte)'\\');
            return frame.ToArray();
        }

        private bool Write(byte[] bytes)
        {
            if (port == null)
            {
                Connected = false;
                return false;
            }
            try
            {
                port.Write(bytes, 0, bytes.Length);
                port.Flush();
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Fiscal printer write failed", e);
                ErrorOccurred = true;
                ErrorDescription = e.Message;
                return false;
            }
        }

        private int ReadByte()
        {
            try
            {
                return port.ReadByte();
            }
            catch (TimeoutException)
            {
                return -1;
            }
            catch (IOException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads one answer frame (ESC P ... ESC \); null when none comes.
        /// </summary>
        private PosnetFrame ReadFrame()
        {
            int current;
            do
            {
                current = ReadByte();
                if (current < 0) return null;
            } while (current != Esc);

            if (ReadByte() != 'P')
                return null;

            var content = new List<byte>();
            while (true)
            {
                current = ReadByte();
                if (current < 0) return null;
                if (current == Esc)
                {
                    if (ReadByte() == '\\')
                        break;
                    return null;
                }
                content.Add((byte)current);
            }
            return PosnetFrame.Parse(Decode(content));
        }

        private static string FormatAmount(decimal value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static string FormatQuantity(decimal value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        private static string FormatDate(DateTime date)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", date.Year % 100, date.Month, date.Day);
        }

        private static decimal ParseAmount(string value)
        {
            return decimal.Parse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        #endregion private members

        #region Mazovia

        // The printer's character set: ASCII plus the Polish letters at these codes.
        private static readonly Dictionary<char, byte> MazoviaCodes = new Dictionary<char, byte>
        {
            { 'Ą', 0x8F }, { 'Ć', 0x95 }, { 'Ę', 0x90 }, { 'Ł', 0x9C }, { 'Ń', 0xA5 }, { 'Ó', 0xA3 },
            { 'Ś', 0x98 }, { 'Ź', 0xA0 }, { 'Ż', 0xA1 }, { 'ą', 0x86 }, { 'ć', 0x8D }, { 'ę', 0x91 },
            { 'ł', 0x92 }, { 'ń', 0xA4 }, { 'ó', 0xA2 }, { 'ś', 0x9E }, { 'ź', 0xA6 }, { 'ż', 0xA7 }
        };

        internal static byte[] Encode(string text)
        {
            if (text == null)
                return new byte[0];
            var bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                byte code;
                bytes[i] = MazoviaCodes.TryGetValue(text[i], out code) ? code : (text[i] < 0x80 ? (byte)text[i] : (byte)'?');
            }
            return bytes;
        }

        internal static string Decode(IList<byte> bytes)
        {
            var text = new StringBuilder(bytes.Count);
            foreach (var b in bytes)
            {
                var polish = MazoviaCodes.Where(mc => mc.Value == b).Select(mc => (char?)mc.Key).FirstOrDefault();
                text.Append(polish ?? (char)b);
            }
            return text.ToString();
        }

        #endregion Mazovia
    }

    /// <summary>
    /// One frame from the printer: parameters and body (the two-character command and the
    /// checksum left out).
    /// </summary>
    internal class PosnetFrame
    {
        public string Parameters { get; private set; }
        public string Body { get; private set; }

        public static PosnetFrame Parse(string content)
        {
            int index = 0;
            while (index < content.Length && (char.IsDigit(content[index]) || content[index] == ';'))
                index++;
            return new PosnetFrame
            {
                Parameters = content.Substring(0, index),
                Body = content.Length >= index + 2 ? content.Substring(index + 2) : ""
            };
        }
    }
}
