// Stand-in for the card reader's ActiveX control (CLSID 0a530613-6024-11d5-a3ac-0050bf2cf639) and for the card
// reader/writer device behind it, neither of which can be had here; stubs/AxHost.cs creates it for both wrappers.
// The card on the reader is the text file named by the environment variable CARD_FILE (README, stubs/card.txt);
// signals and commands that a person at the device would see or hear are written to standard output.
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Windows.Forms;
    using LorriVik;

    [Guid("0a530613-6024-11d5-a3ac-0050bf2cf639")]
    public class CardReaderControl : Control, ICardReader, IConnectionPointContainer, IConnectionPoint
    {
        public const int StatusOk = 0, DeviceNotOpen = 1, NoCard = 2, SegmentNotOnCard = 3, BlockNotFound = 4,
            WriterLocked = 5, NotSupported = 6, NotImplemented = 7, CannotConvert = 8, AuthorisationNotFound = 9;

        private static readonly string[] statusTexts = { "OK", "device not open", "no card on the reader",
            "segment not on card", "block not found", "writer locked", "not supported", "not implemented",
            "cannot convert", "authorisation not found" };

        private readonly Dictionary<int, ICardReaderEvents> sinks = new Dictionary<int, ICardReaderEvents>();
        private readonly Timer scanTimer = new Timer();
        private int nextCookie, lastStatus, autoScanCycle = 500;
        private bool open, writerLocked, cardSeen;
        private short cursor;
        private string password;
        private List<string> card;

        public CardReaderControl()
        {
            Text = "CardReader";
            Font = DefaultFont;    // its own, not the container's: the container's Font is read from this one
            scanTimer.Interval = autoScanCycle;
            scanTimer.Tick += Scan;
        }

        public bool Cancel { get; set; }
        public bool Default { get; set; }
        public short DragCursor { get; set; }
        public TxDragMode DragMode { get; set; }
        public string SearchStr { get; set; } = "";
        public string CryptKey { get; set; } = "";
        public string FID { get; set; } = "";
        public string FID_SUB { get; set; } = "";
        public string DeviceSerialNumber { get; set; } = "";
        public int Acceleration { get; set; }

        public string Caption
        {
            get { return Text; }
            set { Text = value; Invalidate(); }
        }

        short ICardReader.Cursor
        {
            get { return cursor; }
            set { cursor = value; }
        }

        bool ICardReader.DoubleBuffered
        {
            get { return DoubleBuffered; }
            set { DoubleBuffered = value; }
        }

        stdole.IFontDisp ICardReader.Font
        {
            get { return (stdole.IFontDisp)AxHost.GetIFontFromFont(Font); }
        }

        public void set_Font(ref stdole.IFontDisp Value)
        {
            Font = AxHost.GetFontFromIFont(Value);
        }

        public void let_Font(stdole.IFontDisp Value)
        {
            Font = AxHost.GetFontFromIFont(Value);
        }

        public int VisibleDockClientCount
        {
            get { return Controls.Cast<Control>().Count(c => c.Visible && c.Dock != DockStyle.None); }
        }

        public bool DeviceReady
        {
            get { return open; }
        }

        public int LastStatus
        {
            get { return lastStatus; }
        }

        private static string CardFile
        {
            get { return Environment.GetEnvironmentVariable("CARD_FILE"); }
        }

        public bool CIR
        {
            get { return open && File.Exists(CardFile); }
        }

        public bool AutoScanEnable
        {
            get { return scanTimer.Enabled; }
            set { cardSeen = CIR; scanTimer.Enabled = value; }
        }

        public int AutoScanCycle
        {
            get { return autoScanCycle; }
            set { autoScanCycle = value; scanTimer.Interval = Math.Max(1, value); }
        }

        public int GetEdition
        {
            get { return 0; }
        }

        public string GetVersion()
        {
            return "1.0 (card reader stand-in)";
        }

        public string GetDeviceName()
        {
            return "Card reader stand-in";
        }

        public string GetDeviceID()
        {
            return "STAND-IN";
        }

        public bool OpenDevice()
        {
            open = true;
            lastStatus = StatusOk;
            return true;
        }

        public bool CloseDevice()
        {
            open = false;
            lastStatus = StatusOk;
            return true;
        }

        public bool ResetDevice()
        {
            lastStatus = open ? StatusOk : DeviceNotOpen;
            return open;
        }

        public string SendCommandHEX(ref string Command)
        {
            lastStatus = NotSupported;
            return "";
        }

        public string GetStatusText(int status)
        {
            return status >= 0 && status < statusTexts.Length ? statusTexts[status] : "unknown status " + status;
        }

        // Card access: the device must be open and a card on the reader; writes also need the writer unlocked.
        private int Check(bool write)
        {
            card = null;
            if (!open)
            {
                return lastStatus = DeviceNotOpen;
            }
            if (!File.Exists(CardFile))
            {
                return lastStatus = NoCard;
            }
            if (write && (writerLocked || password != null))
            {
                return lastStatus = WriterLocked;
            }
            card = File.ReadAllLines(CardFile).ToList();
            return lastStatus = StatusOk;
        }

        private string Get(string name)
        {
            string line = card.FirstOrDefault(l => l.StartsWith(name + "="));
            return line == null ? null : line.Substring(name.Length + 1);
        }

        private void Set(string name, string value)
        {
            int index = card.FindIndex(l => l.StartsWith(name + "="));
            if (index < 0)
            {
                card.Add(name + "=" + value);
            }
            else
            {
                card[index] = name + "=" + value;
            }
            File.WriteAllLines(CardFile, card);
        }

        // As Check, and the segment must be on the card: it has a block or a cash value.
        private int CheckSegment(int segID, bool write)
        {
            if (Check(write) == StatusOk && !card.Any(l => l.StartsWith("Block." + segID + ".") || l.StartsWith("Cash." + segID + "=")))
            {
                lastStatus = SegmentNotOnCard;
            }
            return lastStatus;
        }

        private string Read(string name)
        {
            return Check(false) == StatusOk ? Get(name) ?? "" : "";
        }

        public string GetUniqueNumber()
        {
            return Read("UniqueNumber");
        }

        public string GetCardNumber()
        {
            return Read("CardNumber");
        }

        public string GetCardNumberKGH(string sSC, string systemCode)
        {
            return Read("CardNumberKGH");
        }

        public string GetCardType()
        {
            return Read("CardType");
        }

        public int ReadSegmentBlock(int segID, int blockNbr, out string data)
        {
            data = "";
            if (CheckSegment(segID, false) != StatusOk)
            {
                return lastStatus;
            }
            data = Get("Block." + segID + "." + blockNbr);
            if (data == null)
            {
                data = "";
                return lastStatus = BlockNotFound;
            }
            return StatusOk;
        }

        public int ReadSegementBlock_NoCRC(int segID, int blockNbr, out string data)
        {
            return ReadSegmentBlock(segID, blockNbr, out data);
        }

        public int WriteSegmentBlock(int segID, int blockNbr, string data)
        {
            if (CheckSegment(segID, true) != StatusOk)
            {
                return lastStatus;
            }
            if (blockNbr < 1)
            {
                return lastStatus = BlockNotFound;
            }
            Set("Block." + segID + "." + blockNbr, data);
            return StatusOk;
        }

        public int WriteSegment(int segID, string data)
        {
            if (Check(true) == StatusOk)
            {
                Set("Block." + segID + ".1", data);
            }
            return lastStatus;
        }

        public int ReadCash(int segID, out int value)
        {
            value = 0;
            if (CheckSegment(segID, false) != StatusOk)
            {
                return lastStatus;
            }
            string cash = Get("Cash." + segID);
            if (cash == null)
            {
                return lastStatus = BlockNotFound;
            }
            value = int.Parse(cash, CultureInfo.InvariantCulture);
            return StatusOk;
        }

        public int WriteCash(int segID, int value)
        {
            if (CheckSegment(segID, true) != StatusOk)
            {
                return lastStatus;
            }
            Set("Cash." + segID, value.ToString(CultureInfo.InvariantCulture));
            return StatusOk;
        }

        public void BC_Search_TXP(out sbyte STAT, out sbyte NbrTXP, out byte TypeTXP1, out string UIDTXP1)
        {
            TypeTXP1 = 0;
            UIDTXP1 = "";
            STAT = (sbyte)Check(false);
            NbrTXP = (sbyte)(STAT == StatusOk ? 1 : 0);
            if (NbrTXP == 1)
            {
                byte.TryParse(Get("CardType"), out TypeTXP1);
                UIDTXP1 = Get("UniqueNumber") ?? "";
            }
        }

        // What a person at the device would see or hear.
        private void Signal(string what)
        {
            lastStatus = open ? StatusOk : DeviceNotOpen;
            if (open)
            {
                Console.WriteLine(what);
            }
        }

        public void LEDRed(int duration)
        {
            Signal("LED red " + duration + " ms");
        }

        public void LEDGreen(int duration)
        {
            Signal("LED green " + duration + " ms");
        }

        public void Beep(int duration)
        {
            Signal("Beep " + duration + " ms");
        }

        public void SetRelay(int duration)
        {
            Signal("Relay " + duration + " ms");
        }

        public void BC_Add_Master_Data()
        {
            Signal("BC_Add_Master_Data");
        }

        public void BC_Add_Segment()
        {
            Signal("BC_Add_Segment");
        }

        public void BC_Idle()
        {
            Signal("BC_Idle");
        }

        public void BC_Make_CRC()
        {
            Signal("BC_Make_CRC");
        }

        public void BC_Read()
        {
            Signal("BC_Read");
        }

        public void BC_Remove_Segment()
        {
            Signal("BC_Remove_Segment");
        }

        public void BC_Search_Segment()
        {
            Signal("BC_Search_Segment");
        }

        public void BC_Select_TXP()
        {
            Signal("BC_Select_TXP");
        }

        public void BC_NotImplementedYet2(ref string data)
        {
            lastStatus = NotImplemented;
        }

        public void BC_NotImplementedYet3()
        {
            lastStatus = NotImplemented;
        }

        public void BC_NotImplementedYet4()
        {
            lastStatus = NotImplemented;
        }

        public string BC_NotImplementedYet5(string dateTimeStr)
        {
            lastStatus = NotImplemented;
            return "";
        }

        public string BC_NotImplementedYet6(string inStr, int position, int len)
        {
            lastStatus = NotImplemented;
            return "";
        }

        // Conversions: positions are 1-based, lengths count characters of the string.
        private string Converted(string text, bool ok)
        {
            lastStatus = ok ? StatusOk : CannotConvert;
            return ok ? text : "";
        }

        private int Parsed(string inStr, int position, int len, NumberStyles style)
        {
            int value = 0;
            bool ok = inStr != null && position >= 1 && len >= 1 && position - 1 + len <= inStr.Length
                && int.TryParse(inStr.Substring(position - 1, len), style, CultureInfo.InvariantCulture, out value);
            lastStatus = ok ? StatusOk : CannotConvert;
            return value;
        }

        public string ConvertIntToHEX(int value, int len)
        {
            string hex = value.ToString("X");
            return Converted(hex.PadLeft(Math.Max(0, len), '0'), value >= 0 && hex.Length <= len);
        }

        public int ConvertHexToInt(string inStr, int position, int len)
        {
            return Parsed(inStr, position, len, NumberStyles.AllowHexSpecifier);
        }

        public string ConvertIntToBCD(int value, int lenOut)
        {
            string digits = value.ToString(CultureInfo.InvariantCulture);
            return Converted(digits.PadLeft(Math.Max(0, lenOut), '0'), value >= 0 && digits.Length <= lenOut);
        }

        public int ConvertBCDToInt(string inStr, int position, int len)
        {
            return Parsed(inStr, position, len, NumberStyles.None);
        }

        // HEX date: a byte each for year - 2000, month, day and, in dtfDateTime, hour and minute.
        private static bool IsDate(int year, int month, int day, int hour, int minute)
        {
            return year >= 2000 && year <= 2255 && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month)
                && hour >= 0 && hour < 24 && minute >= 0 && minute < 60;
        }

        public int ConvertDateTimeToHEX(DateTimeFormat format, int year, int month, int day, int hour, int minute, out string outStr)
        {
            bool ok = IsDate(year, month, day, hour, minute);
            string date = ok ? string.Format("{0:X2}{1:X2}{2:X2}", year - 2000, month, day) : "";
            outStr = Converted(format == DateTimeFormat.dtfDate ? date : date + string.Format("{0:X2}{1:X2}", hour, minute), ok);
            return lastStatus;
        }

        public int ConvertHEXToDateTime(string inStr, int position, DateTimeFormat format, out int year, out int month, out int day, out int hour, out int minute)
        {
            int[] parts = new int[5];
            int count = format == DateTimeFormat.dtfDate ? 3 : 5;
            bool ok = true;
            for (int i = 0; i < count && ok; i++)
            {
                parts[i] = Parsed(inStr, position + 2 * i, 2, NumberStyles.AllowHexSpecifier);
                ok = lastStatus == StatusOk;
            }
            year = month = day = hour = minute = 0;
            if (!ok || !IsDate(2000 + parts[0], parts[1], parts[2], parts[3], parts[4]))
            {
                return lastStatus = CannotConvert;
            }
            year = 2000 + parts[0];
            month = parts[1];
            day = parts[2];
            hour = parts[3];
            minute = parts[4];
            return lastStatus = StatusOk;
        }

        public bool LockByPassword(string password)
        {
            if (this.password != null)
            {
                return false;
            }
            this.password = password;
            return true;
        }

        public bool UnLockByPassword(string password)
        {
            if (this.password == null || password != this.password)
            {
                return false;
            }
            this.password = null;
            return true;
        }

        public void WriterLock()
        {
            writerLocked = true;
        }

        public void WriterUnlock()
        {
            writerLocked = false;
        }

        // 0: unlocked, 1: locked by WriterLock, 2: locked by password
        public int GetLockStatus()
        {
            return password != null ? 2 : writerLocked ? 1 : 0;
        }

        // Authorisations are kept on the card as FID/FID_SUB items, comma-separated, numbered from 1.
        private List<string> Authorisations()
        {
            string list = Get("Authorisations");
            return string.IsNullOrEmpty(list) ? new List<string>() : list.Split(',').ToList();
        }

        public bool AddAuthorization()
        {
            if (Check(true) != StatusOk)
            {
                return false;
            }
            List<string> list = Authorisations();
            list.Add(FID + "/" + FID_SUB);
            Set("Authorisations", string.Join(",", list));
            return true;
        }

        public string ReadAutorisation(int position)
        {
            if (Check(false) != StatusOk)
            {
                return "";
            }
            List<string> list = Authorisations();
            if (position < 1 || position > list.Count)
            {
                lastStatus = AuthorisationNotFound;
                return "";
            }
            return list[position - 1];
        }

        public bool DeleteAuthorisationSelective(int number)
        {
            if (Check(true) != StatusOk)
            {
                return false;
            }
            List<string> list = Authorisations();
            if (number < 1 || number > list.Count)
            {
                lastStatus = AuthorisationNotFound;
                return false;
            }
            list.RemoveAt(number - 1);
            Set("Authorisations", string.Join(",", list));
            return true;
        }

        public bool DeleteAuthorisation()
        {
            if (Check(true) == StatusOk)
            {
                Set("Authorisations", "");
            }
            return lastStatus == StatusOk;
        }

        // Events to the sinks advised through the connection point (AxHost.ConnectionPointCookie).
        private void Raise(Action<ICardReaderEvents> raise)
        {
            foreach (ICardReaderEvents sink in sinks.Values.ToArray())
            {
                raise(sink);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            Raise(sink => sink.OnClick());
            base.OnClick(e);
        }

        // The key a sink leaves is the one the control goes on with.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            short key = (short)e.KeyChar;
            Raise(sink => sink.OnKeyPress(ref key));
            e.KeyChar = (char)key;
            base.OnKeyPress(e);
        }

        private void Scan(object sender, EventArgs e)
        {
            bool present = CIR;
            if (present && !cardSeen)
            {
                Raise(sink => sink.OnCIR());
            }
            cardSeen = present;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                scanTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// An interface other than ICardReaderEvents gives a null connection point here without any
        /// error, whereas a COM container reports CONNECT_E_NOCONNECTION, which reaches .NET as a
        /// COMException.
        /// </summary>
        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            ppCP = riid == typeof(ICardReaderEvents).GUID ? this : null;
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = typeof(ICardReaderEvents).GUID;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = this;
        }

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            pdwCookie = ++nextCookie;
            sinks.Add(pdwCookie, (ICardReaderEvents)pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            sinks.Remove(dwCookie);
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            throw new NotSupportedException();
        }
    }
}
