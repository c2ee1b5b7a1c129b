/*
 * Hosts a COM card-reader control inside a Windows Forms AxHost so that forms can place it, call
 * it and handle its events. Every property and method forwards to the ocx interface pointer, which
 * AttachInterfaces fills once the underlying control exists. Until then, most members throw
 * InvalidActiveXStateException, while Enabled and Font fall back to the host Control values.
 * CreateSink then connects an event multicaster to the control's ICardReaderEvents connection
 * point, and the three internal Raise methods pass incoming events on to handlers added through
 * the public events. DetachSink breaks that connection through the saved cookie.
 */
#pragma warning disable 1591

namespace AxSolviNia
{
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using SolviNia = LorriVik;
    
    
    /// <summary>
    /// The class id here and the string passed to the base constructor name the same COM class, so
    /// the two must be changed together. DefaultEvent makes OnClick the event a designer picks
    /// first for this control.
    /// </summary>
    [ClsidAttribute("{0a530613-6024-11d5-a3ac-0050bf2cf639}")]
    [DefaultEventAttribute("OnClick")]
    [DesignTimeVisibleAttribute(true)]
    public class AxCardReader : AxHost
    {
        
        /// <summary>
        /// Typed interface to the hosted control. It is null until AttachInterfaces succeeds, and
        /// it stays null if the cast there throws, so each guard below reads null as the control
        /// not being ready.
        /// </summary>
        private SolviNia.ICardReader ocx;

        /// <summary>
        /// Sink object registered with the control's connection point. Keeping it in a field keeps
        /// it reachable for as long as the connection exists.
        /// </summary>
        private AxCardReaderEventMulticaster eventMulticaster;

        /// <summary>
        /// Connection handle set by CreateSink and used by DetachSink to disconnect. If CreateSink
        /// failed it stays null; the Disconnect call then throws and DetachSink's catch swallows
        /// it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Only records the class id, given here without braces. The ocx field is still null after
        /// construction, so guarded members throw until the control has been created and
        /// AttachInterfaces has run.
        /// </summary>
        public AxCardReader() : 
                base("0a530613-6024-11d5-a3ac-0050bf2cf639")
        {
        }

        /// <summary>
        /// Browsable false hides Cancel from the property grid, and Hidden keeps the designer from
        /// writing it into initialisation code, so its value exists only in the COM control at run
        /// time.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(2)]
        public virtual bool Cancel
        {
            get
            {
                // This guard is shared by every forwarding property and method except Enabled and
                // Font. With no control attached it throws InvalidActiveXStateException naming the
                // member and the kind of access; reading Cancel too early, for example, reports
                // "Cancel" with PropertyGet.
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Cancel", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The value is read from the control on each access and nothing is cached here, so
                // a get after a set returns whatever the control actually stored.
                return this.ocx.Cancel;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Cancel", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Cancel = value;
            }
        }

        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(-518)]
        public virtual string Caption
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Caption;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Caption = value;
            }
        }

        /// <summary>
        /// Like Cancel, Default is neither shown nor serialised. Its value lives only in the
        /// control, so it must be set in code after the control exists.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual bool Default
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Default", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Default;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Default", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Default = value;
            }
        }

        /// <summary>
        /// Typed as short to match the control's interface, so a constant outside the short range
        /// fails to compile instead of being clipped.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        public virtual short DragCursor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DragCursor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DragCursor;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DragCursor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DragCursor = value;
            }
        }

        /// <summary>
        /// SolviNia is a local alias for the LorriVik namespace, so code outside this file sees
        /// this enum type as LorriVik.TxDragMode.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        public virtual SolviNia.TxDragMode DragMode
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DragMode", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DragMode;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DragMode", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DragMode = value;
            }
        }

        /// <summary>
        /// Enabled overrides the host Control.Enabled and is shown in the property grid, so it has
        /// to work before the control exists. For that reason it falls back to the host value
        /// instead of throwing.
        /// </summary>
        [BrowsableAttribute(true)]
        [DispId(-514)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override bool Enabled
        {
            get
            {
                // Reads from the control only when it is attached and PropsValid reports its
                // properties usable. Otherwise it returns base.Enabled, which the setter always
                // keeps up to date.
                if (((this.ocx != null) 
                            && this.PropsValid()))
                {
                    return this.ocx.Enabled;
                }
                return base.Enabled;
            }
            set
            {
                // The host value is written first, on every set. A value given while ocx is null
                // is therefore kept by the host, and later reads fall back to it.
                base.Enabled = value;
                if ((this.ocx != null))
                {
                    this.ocx.Enabled = value;
                }
            }
        }

        /// <summary>
        /// The COM side exchanges fonts as IFontDisp, so both accessors convert between that and
        /// System.Drawing.Font with the AxHost helpers.
        /// </summary>
        [DispId(-512)]
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [ComAliasName("stdole.IFontDisp")]
        public override Font Font
        {
            get
            {
                if (((this.ocx != null) 
                            && this.PropsValid()))
                {
                    // The control's font is converted on every read, so each get may hand back a
                    // different Font object even when nothing changed.
                    return AxHost.GetFontFromIFont(this.ocx.Font);
                }
                return base.Font;
            }
            set
            {
                // The conversion runs before base.Font is assigned, so if it throws, neither the
                // host nor the control is changed.
                stdole.IFontDisp ifont = ((stdole.IFontDisp)(AxHost.GetIFontFromFont(value)));
                base.Font = value;
                if ((this.ocx != null))
                {
                    // let_Font is the interface's by-value setter for Font. It is skipped while no
                    // control is attached, which leaves the value on the host only.
                    this.ocx.let_Font(ifont);
                }
            }
        }

        /// <summary>
        /// Reads and writes the control's own Visible flag, which is separate from the inherited
        /// Control.Visible of the host window. It is bindable, yet a binding that pushes a value
        /// before the control exists still hits the guard and throws.
        /// </summary>
        [DispId(6)]
        [BindableAttribute(BindableSupport.Yes)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool CtlVisible
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Visible;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Visible = value;
            }
        }

        /// <summary>
        /// This public property hides the protected Control.DoubleBuffered rather than overriding
        /// it. It changes only the COM control's setting, not how the host window paints.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(7)]
        public virtual bool DoubleBuffered
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoubleBuffered;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoubleBuffered = value;
            }
        }

        /// <summary>
        /// Has only a getter, so assignments do not compile. The count is fetched from the control
        /// on each read.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(8)]
        public virtual int VisibleDockClientCount
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("VisibleDockClientCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleDockClientCount;
            }
        }

        /// <summary>
        /// A short cursor value belonging to the control, distinct from the host Control.Cursor,
        /// which takes a Cursor object. Nothing here keeps the two in step.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(17)]
        public virtual short CtlCursor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlCursor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Cursor;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlCursor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Cursor = value;
            }
        }

        /// <summary>
        /// No Browsable attribute is set, so CryptKey shows in the property grid. Hidden still
        /// stops the designer from serialising it, so any value must be assigned in code at run
        /// time.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(16)]
        public virtual string CryptKey
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CryptKey", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CryptKey;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CryptKey", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CryptKey = value;
            }
        }

        /// <summary>
        /// Read-only and read from the control each time. A false value comes from the control
        /// itself, while having no control at all raises an exception rather than returning false.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(26)]
        public virtual bool DeviceReady
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DeviceReady", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DeviceReady;
            }
        }

        /// <summary>
        /// FID and FID_SUB forward to separate control members. Setting one here does not touch the
        /// other.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(35)]
        public virtual string FID
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FID", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FID;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FID", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FID = value;
            }
        }

        [DispId(40)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoScanEnable
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoScanEnable", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoScanEnable;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoScanEnable", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoScanEnable = value;
            }
        }

        /// <summary>
        /// Read-only; it reports whatever the control last stored. This wrapper never resets or
        /// caches it.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(42)]
        public virtual int LastStatus
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LastStatus", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LastStatus;
            }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(43)]
        public virtual string FID_SUB
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FID_SUB", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FID_SUB;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FID_SUB", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FID_SUB = value;
            }
        }

        /// <summary>
        /// Despite the Get prefix this is a read-only property, not a method, so callers read it
        /// without parentheses.
        /// </summary>
        [DispId(203)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual int GetEdition
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("GetEdition", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.GetEdition;
            }
        }

        /// <summary>
        /// This read-only flag shares its name with the OnCIR event, but this class does not link
        /// the two; the event fires only through RaiseOnOnCIR.
        /// </summary>
        [DispId(205)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool CIR
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CIR", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CIR;
            }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(206)]
        public virtual string DeviceSerialNumber
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DeviceSerialNumber", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DeviceSerialNumber;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DeviceSerialNumber", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DeviceSerialNumber = value;
            }
        }

        /// <summary>
        /// Any int is passed to the control unchanged. The wrapper applies no range check, and
        /// AutoScanCycle below behaves the same way.
        /// </summary>
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(208)]
        public virtual int Acceleration
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Acceleration", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Acceleration;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Acceleration", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Acceleration = value;
            }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [DispId(209)]
        public virtual int AutoScanCycle
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoScanCycle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AutoScanCycle;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("AutoScanCycle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.AutoScanCycle = value;
            }
        }

        /// <summary>
        /// Backing delegate for OnCIR. It is null while no handler is attached, which RaiseOnOnCIR
        /// checks before invoking.
        /// </summary>
        private System.EventHandler onCIR;

        public event System.EventHandler OnCIR
        {
            // Synchronized locks on this instance during add and remove, so two concurrent
            // subscriptions cannot overwrite each other's Combine result. Raising the event does
            // not take this lock.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Combining with a null field yields the new handler alone. Adding the same
                // handler twice makes it run twice per event.
                this.onCIR = ((System.EventHandler)(System.Delegate.Combine(this.onCIR, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Remove drops the last matching occurrence and leaves null once no handlers
                // remain. Removing a handler that was never added leaves the list unchanged.
                this.onCIR = ((System.EventHandler)(System.Delegate.Remove(this.onCIR, value)));
            }
        }

        /// <summary>
        /// The handler type carries an ICardReaderEvents_OnKeyPressEvent argument, which
        /// RaiseOnOnKeyPress passes through as received.
        /// </summary>
        private ICardReaderEvents_OnKeyPressEventHandler onKeyPress;

        public event ICardReaderEvents_OnKeyPressEventHandler OnKeyPress
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.onKeyPress = ((ICardReaderEvents_OnKeyPressEventHandler)(System.Delegate.Combine(this.onKeyPress, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.onKeyPress = ((ICardReaderEvents_OnKeyPressEventHandler)(System.Delegate.Remove(this.onKeyPress, value)));
            }
        }

        /// <summary>
        /// OnClick is the class's default event. It is separate from the inherited Control.Click,
        /// which nothing in this class raises.
        /// </summary>
        private System.EventHandler onClick;

        public event System.EventHandler OnClick
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.onClick = ((System.EventHandler)(System.Delegate.Combine(this.onClick, value)));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.onClick = ((System.EventHandler)(System.Delegate.Remove(this.onClick, value)));
            }
        }

        /// <summary>
        /// Like every method below, this checks for an attached control and then forwards its
        /// arguments unchanged. The result is whatever the control returns; nothing is checked or
        /// translated here.
        /// </summary>
        public virtual bool DeleteAuthorisationSelective(int number)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeleteAuthorisationSelective", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.DeleteAuthorisationSelective(number);
        }

        /// <summary>
        /// Both strings reach the control as given. No null or format check is done in the wrapper.
        /// </summary>
        public virtual string GetCardNumberKGH(string sSC, string systemCode)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetCardNumberKGH", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCardNumberKGH(sSC, systemCode);
        }

        /// <summary>
        /// The five date and time parts come back through the interop call's out parameters. The
        /// int result is returned unchanged for the caller to interpret.
        /// </summary>
        public virtual int ConvertHEXToDateTime(string inStr, int position, SolviNia.DateTimeFormat format, out int year, out int month, out int day, out int hour, out int minute)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ConvertHEXToDateTime", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConvertHEXToDateTime(inStr, position, format, out year, out month, out day, out hour, out minute);
        }

        /// <summary>
        /// Takes the same DateTimeFormat enum as ConvertHEXToDateTime. The built string arrives
        /// through outStr, and the int result is passed back unchanged.
        /// </summary>
        public virtual int ConvertDateTimeToHEX(SolviNia.DateTimeFormat format, int year, int month, int day, int hour, int minute, out string outStr)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ConvertDateTimeToHEX", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConvertDateTimeToHEX(format, year, month, day, hour, minute, out outStr);
        }

        public virtual string GetStatusText(int status)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetStatusText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetStatusText(status);
        }

        /// <summary>
        /// No bounds check is made on position or len against inStr here. Out-of-range values reach
        /// the control exactly as given, and the same holds for ConvertHexToInt and the other
        /// position-and-length calls.
        /// </summary>
        public virtual int ConvertBCDToInt(string inStr, int position, int len)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ConvertBCDToInt", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConvertBCDToInt(inStr, position, len);
        }

        public virtual string ConvertIntToBCD(int value, int lenOut)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ConvertIntToBCD", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConvertIntToBCD(value, lenOut);
        }

        /// <summary>
        /// Takes the same three arguments, in the same order, as ConvertBCDToInt but returns a
        /// string.
        /// </summary>
        public virtual string BC_NotImplementedYet6(string inStr, int position, int len)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("BC_NotImplementedYet6", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.BC_NotImplementedYet6(inStr, position, len);
        }

        public virtual string BC_NotImplementedYet5(string dateTimeStr)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("BC_NotImplementedYet5", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.BC_NotImplementedYet5(dateTimeStr);
        }

        public virtual string ConvertIntToHEX(int value, int len)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ConvertIntToHEX", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConvertIntToHEX(value, len);
        }

        public virtual int ConvertHexToInt(string inStr, int position, int len)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ConvertHexToInt", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConvertHexToInt(inStr, position, len);
        }

        public virtual string GetDeviceID()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetDeviceID", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetDeviceID();
        }

        public virtual string GetDeviceName()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetDeviceName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetDeviceName();
        }

        public virtual int GetLockStatus()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetLockStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetLockStatus();
        }
        /// <summary>
        /// The password goes straight to the control. Nothing is stored, compared or checked in
        /// this wrapper, and LockByPassword below behaves the same way.
        /// </summary>
        public virtual bool UnLockByPassword(string password)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("UnLockByPassword", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UnLockByPassword(password);
        }

        public virtual bool LockByPassword(string password)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LockByPassword", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.LockByPassword(password);
        }

        public virtual bool DeleteAuthorisation()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeleteAuthorisation", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.DeleteAuthorisation();
        }

        public virtual bool AddAuthorization()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AddAuthorization", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.AddAuthorization();
        }

        /// <summary>
        /// Void calls such as this one report nothing back. A failure inside the control surfaces
        /// only if the interop call raises an exception.
        /// </summary>
        public virtual void WriterUnlock()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WriterUnlock", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WriterUnlock();
        }

        public virtual void WriterLock()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WriterLock", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WriterLock();
        }

        /// <summary>
        /// data is passed by reference, so the control may replace the string held in the caller's
        /// variable.
        /// </summary>
        public virtual void BC_NotImplementedYet2(ref string data)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("BC_NotImplementedYet2", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.BC_NotImplementedYet2(ref data);
        }

        /// <summary>
        /// duration passes to the control unchanged; the wrapper does not interpret its unit.
        /// LEDRed, LEDGreen and Beep follow the same pattern.
        /// </summary>
        public virtual void SetRelay(int duration)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetRelay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetRelay(duration);
        }

        public virtual void LEDRed(int duration)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LEDRed", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LEDRed(duration);
        }

        public virtual void LEDGreen(int duration)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("LEDGreen", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LEDGreen(duration);
        }

        public virtual void Beep(int duration)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Beep", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Beep(duration);
        }

        /// <summary>
        /// command is passed by reference and a result string is also returned, so after the call
        /// the caller's command variable holds whatever the control left in it.
        /// </summary>
        public virtual string SendCommandHEX(ref string command)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SendCommandHEX", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SendCommandHEX(ref command);
        }

        public virtual bool ResetDevice()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ResetDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ResetDevice();
        }

        public virtual bool CloseDevice()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CloseDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CloseDevice();
        }

        /// <summary>
        /// OpenDevice, CloseDevice and ResetDevice forward independently. The wrapper keeps no open
        /// or closed state of its own and does not check the order of calls.
        /// </summary>
        public virtual bool OpenDevice()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OpenDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.OpenDevice();
        }

        public virtual string ReadAutorisation(int position)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ReadAutorisation", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ReadAutorisation(position);
        }

        public virtual void BC_NotImplementedYet4()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("BC_NotImplementedYet4", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.BC_NotImplementedYet4();
        }

        public virtual void BC_NotImplementedYet3()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("BC_NotImplementedYet3", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.BC_NotImplementedYet3();
        }

        /// <summary>
        /// The amount for segID comes back through value, and the control's int result is returned
        /// as well; neither is checked here.
        /// </summary>
        public virtual int ReadCash(int segID, out int value)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ReadCash", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ReadCash(segID, out value);
        }

        public virtual int WriteCash(int segID, int value)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WriteCash", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.WriteCash(segID, value);
        }

        /// <summary>
        /// data is written as given. Any length or format rules for a block are left to the
        /// control.
        /// </summary>
        public virtual int WriteSegmentBlock(int segID, int blockNbr, string data)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WriteSegmentBlock", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.WriteSegmentBlock(segID, blockNbr, data);
        }

        public virtual int ReadSegmentBlock(int segID, int blockNbr, out string data)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ReadSegmentBlock", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ReadSegmentBlock(segID, blockNbr, out data);
        }

        public virtual int WriteSegment(int segID, string data)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WriteSegment", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.WriteSegment(segID, data);
        }

        /// <summary>
        /// Differs from ReadSegmentBlock only in which control member it calls. Its spelling must
        /// match that interface member exactly.
        /// </summary>
        public virtual int ReadSegementBlock_NoCRC(int segID, int blockNbr, out string data)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ReadSegementBlock_NoCRC", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ReadSegementBlock_NoCRC(segID, blockNbr, out data);
        }

        public virtual string GetCardType()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetCardType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCardType();
        }

        public virtual string GetVersion()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetVersion();
        }

        public virtual string GetUniqueNumber()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetUniqueNumber", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetUniqueNumber();
        }

        public virtual string GetCardNumber()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetCardNumber", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCardNumber();
        }

        /// <summary>
        /// Relies on ocx already being set. If ocx is null or the control has no ICardReaderEvents
        /// connection point, the exception is swallowed, cookie stays null, and none of the three
        /// events can fire.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                // The multicaster is created first because the cookie constructor registers it
                // with the connection point straight away.
                this.eventMulticaster = new AxCardReaderEventMulticaster(this);
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(SolviNia.ICardReaderEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Disconnect removes the sink from the control. Any failure, including a null cookie left
        /// by a failed CreateSink, is swallowed so teardown can continue.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the control object, and the cast to ICardReader asks it for that
                // interface. If the cast fails, ocx stays null and each guarded member later
                // reports InvalidActiveXStateException.
                this.ocx = ((SolviNia.ICardReader)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Internal entry point that calls the OnCIR subscribers with the sender and arguments it
        /// is given. With no subscribers it does nothing.
        /// </summary>
        internal void RaiseOnOnCIR(object sender, System.EventArgs e)
        {
            if ((this.onCIR != null))
            {
                this.onCIR(sender, e);
            }
        }

        /// <summary>
        /// Passes the same event object to every subscriber, so a change one handler makes to it is
        /// visible to the handlers after it.
        /// </summary>
        internal void RaiseOnOnKeyPress(object sender, ICardReaderEvents_OnKeyPressEvent e)
        {
            if ((this.onKeyPress != null))
            {
                this.onKeyPress(sender, e);
            }
        }

        /// <summary>
        /// Handlers run on the calling thread in the order they subscribed, and an exception from
        /// one stops the rest from running.
        /// </summary>
        internal void RaiseOnOnClick(object sender, System.EventArgs e)
        {
            if ((this.onClick != null))
            {
                this.onClick(sender, e);
            }
        }
    }
}

#pragma warning restore 1591
