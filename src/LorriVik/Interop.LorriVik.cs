/*
 * Declares the .NET view of a COM card-reader control so managed code can call it and receive its
 * events. Callers normally use the CardReader interface. Its CoClass attribute makes `new
 * CardReader()` create CardReaderClass, whose extern members have no managed body; the runtime
 * forwards them to the COM object through ICardReader. Events travel the other way: the control
 * calls the dispatch methods of ICardReaderEvents by DispId, and ICardReaderEvents_SinkHelper
 * implements that interface and passes each call to a stored delegate. The Guid, DispId and
 * MarshalAs attributes, the enum values and the member order of ICardReader decide which native
 * entry point or value is reached, so changing them changes behaviour.
 */
namespace LorriVik
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    /// <summary>
    /// Crosses COM as its integer value through the DragMode property. C# numbers members from zero
    /// in declaration order, so dmManual is 0 and dmAutomatic is 1, and reordering the members
    /// changes what the control receives.
    /// </summary>
    [Guid("0A530615-6024-11D5-A3AC-0050BF2CF639")]
    public enum TxDragMode
    {
        dmManual,
        dmAutomatic
    }

    /// <summary>
    /// Members are implicitly 0, 1 and 2 in declaration order. The Guid attribute gives the enum a
    /// fixed identity instead of one derived from its name.
    /// </summary>
    [Guid("0A530616-6024-11D5-A3AC-0050BF2CF639")]
    public enum TxMouseButton
    {
        mbLeft,
        mbRight,
        mbMiddle
    }

    /// <summary>
    /// Passed as the format argument of ConvertHEXToDateTime and ConvertDateTimeToHEX, where
    /// dtfDateTime is 0 and dtfDate is 1. Unlike the other two enums, it carries no Guid attribute.
    /// </summary>
    public enum DateTimeFormat
    {
        dtfDateTime,
        dtfDate
    }

    /// <summary>
    /// Dispatch-only source interface. Because it is InterfaceIsIDispatch, the control reaches
    /// these methods through IDispatch::Invoke by DispId. The DispId values, not the declaration
    /// order, therefore decide which handler runs.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0A530611-6024-11D5-A3AC-0050BF2CF639")]
    public interface ICardReaderEvents
    {
        /// <summary>
        /// PreserveSig keeps the signature exactly as written, so the runtime adds no
        /// HRESULT-to-exception translation. InternalCall with the Runtime code type means the
        /// method has no managed body.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnClick();

        /// <summary>
        /// Key is marshaled as a 16-bit integer in both directions, so a handler that changes it
        /// hands the new value back to the control when the call returns.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnKeyPress([MarshalAs(UnmanagedType.I2), In, Out] ref short Key);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnCIR();
    }

    /// <summary>
    /// Managed handler shapes for the three events. ComVisible(false) keeps them out of what COM
    /// sees. Each matches the parameters of its ICardReaderEvents method, so the sink helper can
    /// forward calls unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICardReaderEvents_OnClickEventHandler();

    /// <summary>
    /// The ref short parameter repeats the in/out I2 marshaling of OnKeyPress, so a value written
    /// by a handler travels back through the sink helper to the control.
    /// </summary>
    [ComVisible(false)]
    public delegate void ICardReaderEvents_OnKeyPressEventHandler([MarshalAs(UnmanagedType.I2), In, Out] ref short Key);

    [ComVisible(false)]
    public delegate void ICardReaderEvents_OnCIREventHandler();

    /// <summary>
    /// Managed event surface for the control, hidden from type-library browsers by FHidden.
    /// CardReader and CardReaderClass both implement it, so callers can attach handlers with += on
    /// either type.
    /// </summary>
    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ICardReaderEvents_Event
    {
        event ICardReaderEvents_OnClickEventHandler OnClick;
        event ICardReaderEvents_OnKeyPressEventHandler OnKeyPress;
        event ICardReaderEvents_OnCIREventHandler OnCIR;
    }

    /// <summary>
    /// The type callers write in code. It carries the same Guid as ICardReader, so a cast or
    /// QueryInterface resolves to that interface. The CoClass attribute makes the C# compiler turn
    /// `new CardReader()` into creation of CardReaderClass.
    /// </summary>
    [ComImport, Guid("499FE2B7-EB73-48FF-9F09-91C6EA322162"), CoClass(typeof(CardReaderClass))]
    public interface CardReader : ICardReader, ICardReaderEvents_Event
    {
    }

    /// <summary>
    /// COM-created class for the control. ClassInterface None stops an extra class interface from
    /// being generated, FCanCreate and FControl mark it as a creatable control, and
    /// ComSourceInterfaces names ICardReaderEvents as the interface it raises events through. Each
    /// method and property accessor is extern with InternalCall, so the runtime routes the call to
    /// the COM object instead of running managed code.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), 
    Guid("0A530613-6024-11D5-A3AC-0050BF2CF639"), ComSourceInterfaces(typeof(ICardReaderEvents))]
    public class CardReaderClass : ICardReader, CardReader, ICardReaderEvents_Event
    {
        // Methods
        [DispId(23)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Add_Master_Data();
        /// <summary>
        /// The BC_ methods without parameters take and return nothing, so they report no outcome
        /// directly to the caller.
        /// </summary>
        [DispId(24)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Add_Segment();
        [DispId(22)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Idle();
        [DispId(21)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Make_CRC();
        [DispId(20)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Read();
        [DispId(25)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Remove_Segment();
        [DispId(19)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Search_Segment();
        /// <summary>
        /// All four results come back through out parameters: two signed bytes, an unsigned byte
        /// and a BSTR string. Callers read them after the call, since there is no return value.
        /// </summary>
        [DispId(15)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Search_TXP(out sbyte STAT, out sbyte NbrTXP, out byte TypeTXP1,
            [MarshalAs(UnmanagedType.BStr)] out string UIDTXP1);
        [DispId(18)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Select_TXP();
        /// <summary>
        /// CloseDevice, OpenDevice and ResetDevice report their outcome as a bool, which COM
        /// interop marshals from a VARIANT_BOOL by default.
        /// </summary>
        [DispId(10)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool CloseDevice();
        [DispId(9)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool OpenDevice();
        [DispId(14)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool ResetDevice();
        /// <summary>
        /// Command is passed by reference but marked In only. The string goes to the component, and
        /// any change the component makes to it is not copied back. The reply arrives as the
        /// returned BSTR.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string SendCommandHEX([MarshalAs(UnmanagedType.BStr), In] ref string Command);

        /// <summary>
        /// GetCardNumber, GetCardType, GetUniqueNumber and GetVersion return BSTRs, which the
        /// marshaler converts to .NET strings and frees.
        /// </summary>
        [DispId(1)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCardNumber();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCardType();
        [DispId(13)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetUniqueNumber();
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(11)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern string GetVersion();
        /// <summary>
        /// set_Font passes the font interface by reference and let_Font passes it by value. Both
        /// share DispId -512, the reserved stock Font ID, with the Font getter, so all three reach
        /// the same font property of the control.
        /// </summary>
        [DispId(-512)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_Font([MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp"), In] ref stdole.IFontDisp Value);
        [DispId(-512)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void let_Font([ComAliasName("stdole.IFontDisp"), MarshalAs(UnmanagedType.Interface), In] stdole.IFontDisp Value);
        /// <summary>
        /// Only a getter is declared, so assigning a font goes through set_Font or let_Font.
        /// </summary>
        [DispId(-512)]
        public virtual extern stdole.IFontDisp Font { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] get; }
        /// <summary>
        /// Property accessors are extern as well. Each get or set becomes a call to the COM
        /// property with the DispId above it.
        /// </summary>
        [DispId(2)]
        public virtual extern bool Cancel { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        /// <summary>
        /// DispId -518 is the reserved stock Caption ID, and the -514 below is the stock Enabled
        /// ID.
        /// </summary>
        [DispId(-518)]
        public virtual extern string Caption { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(3)]
        public virtual extern bool Default { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(4)]
        public virtual extern short DragCursor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        /// <summary>
        /// DragMode crosses COM as the integer value of TxDragMode, so 0 or 1.
        /// </summary>
        [DispId(5)]
        public virtual extern TxDragMode DragMode { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(-514)]
        public virtual extern bool Enabled { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(6)]
        public virtual extern bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(7)]
        public virtual extern bool DoubleBuffered { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(8)]
        public virtual extern int VisibleDockClientCount { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(17)]
        public virtual extern short Cursor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(16)]
        public virtual extern string SearchStr { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(16)]
        public virtual extern string CryptKey { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        /// <summary>
        /// DeviceReady, LastStatus, GetEdition, CIR and VisibleDockClientCount declare no setter,
        /// so assigning them does not compile.
        /// </summary>
        [DispId(26)]
        public virtual extern bool DeviceReady { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(35)]
        public virtual extern string FID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(40)]
        public virtual extern bool AutoScanEnable { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(42)]
        public virtual extern int LastStatus { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(43)]
        public virtual extern string FID_SUB { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        /// <summary>
        /// Despite its name, GetEdition is a read-only property and is read without parentheses.
        /// </summary>
        [DispId(203)]
        public virtual extern int GetEdition { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(205)]
        public virtual extern bool CIR { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        [DispId(206)]
        public virtual extern string DeviceSerialNumber { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(208)]
        public virtual extern int Acceleration { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        [DispId(209)]
        public virtual extern int AutoScanCycle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
        /// <summary>
        /// From here on, members carry no DispId attribute.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool DeleteAuthorisationSelective(int number);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCardNumberKGH(string sSC, string systemCode);
        /// <summary>
        /// Returns an int and passes the five date and time parts back through out parameters.
        /// format selects one of the two DateTimeFormat values.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ConvertHEXToDateTime(string inStr, int position, DateTimeFormat format, out int year, out int month, out int day, out int hour, out int minute);
        /// <summary>
        /// Takes the date and time parts as inputs. It returns an int and hands the resulting
        /// string back through outStr.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ConvertDateTimeToHEX(DateTimeFormat format, int year, int month, int day, int hour, int minute, out string outStr);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetStatusText(int status);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ConvertBCDToInt(string inStr, int position, int len);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ConvertIntToBCD(int value, int lenOut);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string BC_NotImplementedYet6(string inStr, int position, int len);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string BC_NotImplementedYet5(string dateTimeStr);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_NotImplementedYet4();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_NotImplementedYet3();
        /// <summary>
        /// data is ref without In or Out, so the string is sent to the component and any
        /// replacement the component makes is copied back to the caller.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_NotImplementedYet2(ref string data);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ConvertIntToHEX(int value, int len);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ConvertHexToInt(string inStr, int position, int len);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDeviceID();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDeviceName();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int GetLockStatus();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool UnLockByPassword(string password);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool LockByPassword(string password);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool DeleteAuthorisation();
        /// <summary>
        /// The authorisation and lock calls report only a bool, and WriterLock and WriterUnlock
        /// report nothing.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool AddAuthorization();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void WriterUnlock();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void WriterLock();
        /// <summary>
        /// SetRelay, LEDRed, LEDGreen and Beep each take a single int named duration and return
        /// nothing.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SetRelay(int duration);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void LEDRed(int duration);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void LEDGreen(int duration);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Beep(int duration);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ReadAutorisation(int position);
        /// <summary>
        /// Returns an int and passes a second integer result back through value.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ReadCash(int segID, out int value);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int WriteCash(int segID, int value);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int WriteSegmentBlock(int segID, int blockNbr, string data);
        /// <summary>
        /// ReadSegmentBlock and ReadSegementBlock_NoCRC return an int and hand the block text back
        /// through data.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ReadSegmentBlock(int segID, int blockNbr, out string data);
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int WriteSegment(int segID, string data);
        /// <summary>
        /// CardReaderClass implements ICardReader by matching member names and signatures. Renaming
        /// a member, including misspelled ones such as this one, must therefore be done in both
        /// declarations.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int ReadSegementBlock_NoCRC(int segID, int blockNbr, out string data);
        /// <summary>
        /// The events are extern and carry no MethodImpl. They satisfy ICardReaderEvents_Event,
        /// whose delegate types match the ICardReaderEvents methods one to one.
        /// </summary>
        public virtual extern event ICardReaderEvents_OnClickEventHandler OnClick;
        public virtual extern event ICardReaderEvents_OnKeyPressEventHandler OnKeyPress;
        public virtual extern event ICardReaderEvents_OnCIREventHandler OnCIR;
    }

    /// <summary>
    /// Receives calls from the control through ICardReaderEvents and forwards each one to the
    /// delegate stored for it. ClassInterface None exposes only the event interface to COM. The
    /// fields are public, so code outside the class sets or clears the delegates.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class ICardReaderEvents_SinkHelper : ICardReaderEvents
    {
        // Fields
        public ICardReaderEvents_OnClickEventHandler m_OnClickDelegate;
        /// <summary>
        /// Each delegate field may hold a multicast chain or null. Null means no handler, and the
        /// matching method then does nothing.
        /// </summary>
        public ICardReaderEvents_OnKeyPressEventHandler m_OnKeyPressDelegate;
        public ICardReaderEvents_OnCIREventHandler m_OnCIRDelegate;
        public int m_dwCookie;

        // Methods
        internal ICardReaderEvents_SinkHelper()
        {
            // Starts with no handlers attached. The constructor is internal, so only code in this
            // assembly creates sink helpers.
            this.m_dwCookie = 0;
            this.m_OnKeyPressDelegate = null;
            this.m_OnClickDelegate = null;
            this.m_OnCIRDelegate = null;
        }

        public void OnKeyPress(ref short Key)
        {
            // The null check lets the control fire the event when no handler is set, without an
            // exception. Key is passed by ref, so a handler's change returns through this method
            // to the control.
            if (this.m_OnKeyPressDelegate != null)
            {
                this.m_OnKeyPressDelegate(ref Key);
            }
        }

        public void OnClick()
        {
            // Same null-guarded forwarding as OnKeyPress, with nothing to pass.
            if (this.m_OnClickDelegate != null)
            {
                this.m_OnClickDelegate();
            }
        }

        public void OnCIR()
        {
            // Same null-guarded forwarding as OnKeyPress, with nothing to pass.
            if (this.m_OnCIRDelegate != null)
            {
                this.m_OnCIRDelegate();
            }
        }
    }

    /// <summary>
    /// Dual interface for the control's methods and properties. A ComImport interface without an
    /// InterfaceType attribute is treated as dual, so early-bound calls go by vtable slot in
    /// declaration order. Adding, removing or reordering members shifts every later slot and calls
    /// the wrong native method.
    /// </summary>
    [ComImport, Guid("499FE2B7-EB73-48FF-9F09-91C6EA322162"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICardReader
    {
        [DispId(23)]
        void BC_Add_Master_Data();
        [DispId(24)]
        void BC_Add_Segment();
        [DispId(22)]
        void BC_Idle();
        [DispId(21)]
        void BC_Make_CRC();
        [DispId(20)]
        void BC_Read();
        [DispId(25)]
        void BC_Remove_Segment();
        [DispId(19)]
        void BC_Search_Segment();
        [DispId(15)]
        void BC_Search_TXP(out sbyte STAT, out sbyte NbrTXP, out byte TypeTXP1, [MarshalAs(UnmanagedType.BStr)] out string UIDTXP1);
        [DispId(18)]
        void BC_Select_TXP();
        [DispId(10)]
        bool CloseDevice();
        [DispId(9)]
        bool OpenDevice();
        [DispId(14)]
        bool ResetDevice();
        /// <summary>
        /// Same In-only reference passing as in CardReaderClass: the command goes in, and the reply
        /// comes back as the return value.
        /// </summary>
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string SendCommandHEX([MarshalAs(UnmanagedType.BStr), In] ref string Command);
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCardNumber();
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCardType();
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(13)]
        string GetUniqueNumber();
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();
        /// <summary>
        /// set_Font and let_Font differ only in passing the font by reference or by value. Both
        /// share the stock Font DispId with the read-only Font getter.
        /// </summary>
        [DispId(-512)]
        void set_Font([MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp"), In] ref stdole.IFontDisp Value);
        [DispId(-512)]
        void let_Font([ComAliasName("stdole.IFontDisp"), MarshalAs(UnmanagedType.Interface), In] stdole.IFontDisp Value);
        [DispId(-512)]
        stdole.IFontDisp Font { [return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")] get; }
        [DispId(2)]
        bool Cancel { get; set; }
        [DispId(-518)]
        string Caption { get; set; }
        [DispId(3)]
        bool Default { get; set; }
        [DispId(4)]
        short DragCursor { get; set; }
        [DispId(5)]
        TxDragMode DragMode { get; set; }
        [DispId(-514)]
        bool Enabled { get; set; }
        [DispId(6)]
        bool Visible { get; set; }
        [DispId(7)]
        bool DoubleBuffered { get; set; }
        [DispId(8)]
        int VisibleDockClientCount { get; }
        [DispId(17)]
        short Cursor { get; set; }
        [DispId(16)]
        string SearchStr { get; set; }
        [DispId(16)]
        string CryptKey { get; set; }
        [DispId(26)]
        bool DeviceReady { get; }
        [DispId(35)]
        string FID { get; set; }
        [DispId(40)]
        bool AutoScanEnable { get; set; }
        [DispId(42)]
        int LastStatus { get; }
        [DispId(43)]
        string FID_SUB { get; set; }
        [DispId(203)]
        int GetEdition { get; }
        [DispId(205)]
        bool CIR { get; }
        [DispId(206)]
        string DeviceSerialNumber { get; set; }
        [DispId(208)]
        int Acceleration { get; set; }
        [DispId(209)]
        int AutoScanCycle { get; set; }
        /// <summary>
        /// Strings without a MarshalAs attribute here still cross as BSTR, the default for string
        /// parameters on COM interfaces.
        /// </summary>
        bool DeleteAuthorisationSelective(int number);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCardNumberKGH(string sSC, string systemCode);
        /// <summary>
        /// Returns an int while the five date and time parts come back through out parameters. The
        /// caller picks the form with format.
        /// </summary>
        int ConvertHEXToDateTime(string inStr, int position, DateTimeFormat format, out int year, out int month, out int day, out int hour, out int minute);
        int ConvertDateTimeToHEX(DateTimeFormat format, int year, int month, int day, int hour, int minute, out string outStr);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetStatusText(int status);
        int ConvertBCDToInt(string inStr, int position, int len);
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertIntToBCD(int value, int lenOut);
        [return: MarshalAs(UnmanagedType.BStr)]
        string BC_NotImplementedYet6(string inStr, int position, int len);
        [return: MarshalAs(UnmanagedType.BStr)]
        string BC_NotImplementedYet5(string dateTimeStr);
        void BC_NotImplementedYet4();
        void BC_NotImplementedYet3();
        /// <summary>
        /// ref without In or Out makes data an in/out BSTR, so the component's replacement string
        /// reaches the caller.
        /// </summary>
        void BC_NotImplementedYet2(ref string data);
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConvertIntToHEX(int value, int len);
        int ConvertHexToInt(string inStr, int position, int len);
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceID();
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceName();
        int GetLockStatus();
        bool UnLockByPassword(string password);
        bool LockByPassword(string password);
        bool DeleteAuthorisation();
        bool AddAuthorization();
        void WriterUnlock();
        void WriterLock();
        /// <summary>
        /// These four take one int named duration and return nothing, so the call itself reports no
        /// outcome.
        /// </summary>
        void SetRelay(int duration);
        void LEDRed(int duration);
        void LEDGreen(int duration);
        void Beep(int duration);
        [return: MarshalAs(UnmanagedType.BStr)]
        string ReadAutorisation(int position);
        /// <summary>
        /// Each of these returns an int. The read calls also hand back data through an out
        /// parameter: a number for ReadCash and a string for the block reads.
        /// </summary>
        int ReadCash(int segID, out int value);
        int WriteCash(int segID, int value);
        int WriteSegmentBlock(int segID, int blockNbr, string data);
        int ReadSegmentBlock(int segID, int blockNbr, out string data);
        int WriteSegment(int segID, string data);
        int ReadSegementBlock_NoCRC(int segID, int blockNbr, out string data);
    }
}
