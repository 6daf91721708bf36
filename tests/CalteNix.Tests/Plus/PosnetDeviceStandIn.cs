// Stand-in for a Posnet fiscal printer on the serial line: a stream that takes the frames and
// status requests the program writes and answers as the printer would. No real device is used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace CalteNix.Tests.Plus
{
    /// <summary>
    /// Data written to the stream goes through Receive and is parsed into frames that Execute acts
    /// on. Replies collect in a queue that Read drains, so a test must write the request before it
    /// reads the answer.
    /// </summary>
    public class PosnetDeviceStandIn : Stream
    {
        /// <summary>
        /// Bytes waiting for Read; only Receive and Answer add to it.
        /// </summary>
        private readonly Queue<byte> answers = new Queue<byte>();
        /// <summary>
        /// Bytes of a frame still being received; it is empty between frames.
        /// </summary>
        private readonly List<byte> pending = new List<byte>();

        /// <summary>
        /// With these defaults, a status request is answered with 0x60 | 8 | 4 | 1 = 0x6D.
        /// </summary>
        public PosnetDeviceStandIn()
        {
            Frames = new List<string>();
            VatRates = new[] { "23.00", "8.00", "5.00", "0.00", "100.00", "101.00", "101.00" };
            Header = "";
            Online = true;
            FiscalMode = true;
            LastCommandSuccess = true;
            LastTransactionSuccess = true;
        }

        /// <summary>Frames received (parameters, command and body; checksum checked and removed).</summary>
        public List<string> Frames { get; private set; }

        public string[] VatRates { get; set; }
        public string Header { get; set; }
        public int ReceiptCount { get; set; }
        public int BellCount { get; private set; }
        public bool Online { get; set; }
        public bool PaperEnd { get; set; }
        public bool FiscalMode { get; set; }
        public bool InTransaction { get; private set; }
        public bool LastCommandSuccess { get; private set; }
        public bool LastTransactionSuccess { get; private set; }

        /// <summary>A command the device refuses (its status then lacks the command-success bit).</summary>
        public string RefusedCommand { get; set; }

        /// <summary>Error number the device reports after a refusal.</summary>
        public int ErrorNumber { get; set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
                Receive(buffer[i]);
        }

        /// <summary>
        /// A single control byte counts as a request only between frames; inside a frame, the same
        /// value is kept as data.
        /// </summary>
        private void Receive(byte b)
        {
            if (pending.Count == 0)
            {
                if (b == 0x05)
                {
                    // One status byte: bit 8 for fiscal mode, 4 for last command success, 2 for an
                    // open transaction, 1 for last transaction success.
                    answers.Enqueue((byte)(0x60 | (FiscalMode ? 8 : 0) | (LastCommandSuccess ? 4 : 0) | (InTransaction ? 2 : 0) | (LastTransactionSuccess ? 1 : 0)));
                    return;
                }
                if (b == 0x10)
                {
                    // Online and paper-end state in one byte, e.g. 0x70 | 4 = 0x74 when online
                    // with paper.
                    answers.Enqueue((byte)(0x70 | (Online ? 4 : 0) | (PaperEnd ? 2 : 0)));
                    return;
                }
                // This byte gets no reply; it is only counted.
                if (b == 0x07)
                {
                    BellCount++;
                    return;
                }
            }
            pending.Add(b);
            int n = pending.Count;
            // A frame ends at ESC \ and needs at least four bytes, so the two-byte terminator is
            // not mistaken for a whole frame.
            if (n >= 4 && pending[n - 2] == 0x1B && pending[n - 1] == (byte)'\\')
            {
                if (pending[0] != 0x1B || pending[1] != (byte)'P')
                    throw new InvalidDataException("frame does not start with ESC P");
                // Layout is ESC P, content, two checksum characters, ESC \, so content is n - 6
                // bytes starting after ESC P.
                var content = pending.Skip(2).Take(n - 6).ToList();
                string checksum = Encoding.ASCII.GetString(pending.Skip(n - 4).Take(2).ToArray());
                // The checksum is 0xFF XORed with each content byte, written as two uppercase hex
                // digits. For content "$h": 0xFF ^ 0x24 ^ 0x68 = 0xB3, so "B3".
                byte expected = 0xFF;
                foreach (var c in content) expected ^= c;
                if (checksum != expected.ToString("X2"))
                    throw new InvalidDataException("bad checksum " + checksum);
                // The buffer is cleared before Execute so a reply or the next frame starts fresh.
                pending.Clear();
                Execute(Decode(content));
            }
        }

        private void Execute(string frame)
        {
            Frames.Add(frame);
            int index = 0;
            // Leading digits and semicolons are the parameters; the next two characters are the
            // command, e.g. "1$e…" gives parameters "1" and command "$e".
            while (index < frame.Length && (char.IsDigit(frame[index]) || frame[index] == ';'))
                index++;
            string parameters = frame.Substring(0, index);
            string command = frame.Substring(index, 2);
            string body = frame.Substring(index + 2);

            // A refused frame is still recorded in Frames but changes no other state; the next
            // accepted command sets success again.
            if (command == RefusedCommand)
            {
                LastCommandSuccess = false;
                return;
            }

            LastCommandSuccess = true;
            switch (command)
            {
                case "$h":
                    InTransaction = true;
                    break;
                case "$e":
                    // Parameters "0" mark the transaction as failed and count no receipt; any
                    // other value, including none, counts one.
                    LastTransactionSuccess = parameters != "0";
                    if (parameters != "0") ReceiptCount++;
                    InTransaction = false;
                    break;
                case "$p":
                    var rates = body.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    // Extra rates beyond seven are dropped, and missing ones are filled with
                    // "101.00".
                    VatRates = Enumerable.Range(0, 7).Select(i => i < rates.Length ? rates[i] : "101.00").ToArray();
                    break;
                case "$f":
                    // The header is the body up to the first U+00FF, the same terminator that #u
                    // appends to its reply.
                    Header = body.Substring(0, body.IndexOf('\u00FF'));
                    break;
                case "#s":
                    // The reply carries the current rates and ReceiptCount, followed by fixed
                    // values that no setter here changes.
                    Answer("1#X", string.Join("/", VatRates) + "/" + ReceiptCount + "/" +
                                 "100.00/8.00/0.00/0.00/0.00/0.00/0.00/" + "250.50/" + "ABC12345678\r");
                    break;
                case "#v":
                    Answer("1#v", "POSNET THERMAL/5.01/");
                    break;
                case "#u":
                    Answer("1#U", Header + "\u00FF");
                    break;
                case "#n":
                    // The error number stands where the other replies put their parameter.
                    Answer(ErrorNumber.ToString(CultureInfo.InvariantCulture) + "#N", "");
                    break;
            }
        }

        /// <summary>
        /// Replies are framed with ESC P and ESC \ but carry no checksum.
        /// </summary>
        private void Answer(string head, string body)
        {
            answers.Enqueue(0x1B);
            answers.Enqueue((byte)'P');
            foreach (var b in Encode(head + body)) answers.Enqueue(b);
            answers.Enqueue(0x1B);
            answers.Enqueue((byte)'\\');
        }

        /// <summary>
        /// Maps each listed Polish letter to one byte; Encode and Decode share it so text
        /// round-trips.
        /// </summary>
        private static readonly Dictionary<char, byte> Mazovia = new Dictionary<char, byte>
        {
            { 'Ą', 0x8F }, { 'Ć', 0x95 }, { 'Ę', 0x90 }, { 'Ł', 0x9C }, { 'Ń', 0xA5 }, { 'Ó', 0xA3 },
            { 'Ś', 0x98 }, { 'Ź', 0xA0 }, { 'Ż', 0xA1 }, { 'ą', 0x86 }, { 'ć', 0x8D }, { 'ę', 0x91 },
            { 'ł', 0x92 }, { 'ń', 0xA4 }, { 'ó', 0xA2 }, { 'ś', 0x9E }, { 'ź', 0xA6 }, { 'ż', 0xA7 }
        };

        private static IEnumerable<byte> Encode(string text)
        {
            byte code;
            // Characters outside the table are cast to a byte, keeping only their low eight bits.
            return text.Select(c => Mazovia.TryGetValue(c, out code) ? code : (byte)c).ToList();
        }

        private static string Decode(IEnumerable<byte> bytes)
        {
            // Each byte is looked up by value in the table; a byte that is not found becomes the
            // character with the same code.
            return new string(bytes.Select(b => Mazovia.Where(m => m.Value == b).Select(m => (char?)m.Key).FirstOrDefault() ?? (char)b).ToArray());
        }

        /// <summary>
        /// Returns only bytes already queued, so it gives 0 when nothing is waiting and never
        /// blocks.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = 0;
            while (read < count && answers.Count > 0)
                buffer[offset + read++] = answers.Dequeue();
            return read;
        }

        public override bool CanRead { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        /// <summary>
        /// The stream has no length or position; these throw, and Flush does nothing because Write
        /// acts at once.
        /// </summary>
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
