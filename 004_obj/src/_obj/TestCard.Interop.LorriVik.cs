namespace LorriVik
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    [Guid("0A530615-6024-11D5-A3AC-0050BF2CF639")]
    public enum TxDragMode
    {
        dmManual,
        dmAutomatic
    }

    [Guid("0A530616-6024-11D5-A3AC-0050BF2CF639")]
    public enum TxMouseButton
    {
        mbLeft,
        mbRight,
        mbMiddle
    }

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable),
    InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("0A530611-6024-11D5-A3AC-0050BF2CF639")]
    public interface ICardReaderEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnClick();

        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OnKeyPress([MarshalAs(UnmanagedType.I2), In, Out] ref short Key);
    }

    [ComVisible(false)]
    public delegate void ICardReaderEvents_OnClickEventHandler();

    [ComVisible(false)]
    public delegate void ICardReaderEvents_OnKeyPressEventHandler([MarshalAs(UnmanagedType.I2), In, Out] ref short Key);

    [ComImport, ClassInterface((short) (0)), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), 
    Guid("0A530613-6024-11D5-A3AC-0050BF2CF639"), ComSourceInterfaces(typeof(ICardReaderEvents))]
    public class CardReaderClass : ICardReader, CardReader, ICardReaderEvents_Event
    {
        // Methods
        [DispId(23)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Add_Master_Data();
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
        [DispId(15)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Search_TXP(out sbyte STAT, out sbyte NbrTXP, out byte TypeTXP1,
            [MarshalAs(UnmanagedType.BStr)] out string UIDTXP1);
        [DispId(18)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void BC_Select_TXP();
        [DispId(10)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool CloseDevice();
        [DispId(9)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool OpenDevice();
        [DispId(14)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool ResetDevice();
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(27)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string SendCommandHEX([MarshalAs(UnmanagedType.BStr), In] ref string Command);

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
        [DispId(-512)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void set_Font([MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp"), In] ref stdole.IFontDisp Value);
        [DispId(-512)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void let_Font([ComAliasName("stdole.IFontDisp"), MarshalAs(UnmanagedType.Interface), In] stdole.IFontDisp Value);
        [DispId(-512)]
        [method: MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")]
        public virtual extern stdole.IFontDisp get_Font();
    }

    [ClassInterface((short) (0))]
    public sealed class ICardReaderEvents_SinkHelper : ICardReaderEvents
    {
        // Fields
        public ICardReaderEvents_OnClickEventHandler m_OnClickDelegate;
        public ICardReaderEvents_OnKeyPressEventHandler m_OnKeyPressDelegate;
        public int m_dwCookie;

        // Methods
        internal ICardReaderEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnKeyPressDelegate = null;
            this.m_OnClickDelegate = null;
        }

        public void OnKeyPress(ref short Key)
        {
            if (this.m_OnKeyPressDelegate != null)
            {
                this.m_OnKeyPressDelegate(ref Key);
            }
        }

        public void OnClick()
        {
            if (this.m_OnClickDelegate != null)
            {
                this.m_OnClickDelegate();
            }
        }
    }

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
        [DispId(-512)]
        void set_Font([MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp"), In] ref stdole.IFontDisp Value);
        [DispId(-512)]
        void let_Font([ComAliasName("stdole.IFontDisp"), MarshalAs(UnmanagedType.Interface), In] stdole.IFontDisp Value);
        [DispId(-512)]
        [return: MarshalAs(UnmanagedType.Interface), ComAliasName("stdole.IFontDisp")]
        stdole.IFontDisp get_Font();
    }
}
