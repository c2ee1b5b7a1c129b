/*
 * Hosts an ActiveX card reader control in Windows Forms and passes .NET calls through to it.
 * AttachInterfaces casts the hosted object to ICardReader and stores it in ocx. Nearly every
 * property and method then forwards to ocx, and throws InvalidActiveXStateException while ocx is
 * still null. Events travel the other way: CreateSink connects an AxCardReaderEventMulticaster to
 * the control's ICardReaderEvents connection point, and its callbacks call the internal Raise
 * methods, which invoke the delegates stored in this class. The sink is built from ocx, so ocx
 * must already be set when CreateSink runs, or no events arrive.
 */
using System.Runtime.InteropServices;
using System;
using LorriVik;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace AxLorriVik
{
	/// <summary>
	/// Wrapper class for the card reader ActiveX control.
	/// </summary>
	[ClsidAttribute("{0a530613-6024-11d5-a3ac-0050bf2cf639}")]
	[DesignTimeVisible(true)]
	[DefaultEvent("OnClick")]
	public class AxCardReader : AxHost
	{
		#region Private type AxHost

		/// <summary>
		/// Holds the control's interface. It stays null until AttachInterfaces succeeds, and also
		/// if that cast fails, because the exception is swallowed. Every guarded member checks this
		/// field first.
		/// </summary>
		private LorriVik.ICardReader ocx = null;

		/// <summary>
		/// The sink object handed to the control. It holds a reference back to this wrapper so its
		/// callbacks can raise the wrapper's events.
		/// </summary>
		private AxCardReaderEventMulticaster eventMulticaster = null;
		/// <summary>
		/// Set only by CreateSink. If CreateSink failed, this is null and the Disconnect call in
		/// DetachSink throws, but that exception is swallowed.
		/// </summary>
		private AxHost.ConnectionPointCookie cookie;

		#endregion

		#region Public Type Events

		/// <summary>
		/// Backing delegate for OnKeyPress. It is null while no handler is attached.
		/// </summary>
		private ICardReaderEvents_OnKeyPressEventHandler _OnOnKeyPressEvent = null;

		#endregion

		/// <summary>
		/// Backing delegate for OnClick. It is null while no handler is attached.
		/// </summary>
		private System.EventHandler _OnOnClickEvent = null;

		/// <summary>
		/// Passes the same CLSID as the ClsidAttribute to AxHost, which uses it to create the
		/// hosted control.
		/// </summary>
		public AxCardReader () :
			base("0a530613-6024-11d5-a3ac-0050bf2cf639")
		{
		}


		#region Public properties

		/// <summary>
		/// Each property in this region follows one pattern. It checks ocx, throws
		/// InvalidActiveXStateException naming the property and whether it was a get or a set, and
		/// otherwise reads or writes the control's value directly. Hidden serialization keeps these
		/// values out of designer-generated code.
		/// </summary>
		[DispId(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Cancel
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("Cancel", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.Cancel;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("Cancel", ActiveXInvokeKind.PropertySet);
				}

				ocx.Cancel = value;
			}
		}

		/// <summary>
		/// -518 is the standard dispatch id for Caption.
		/// </summary>
		[DispId(-518), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Caption
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("Caption", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.Caption;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("Caption", ActiveXInvokeKind.PropertySet);
				}

				ocx.Caption = value;
			}
		}

		[DispId(3), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Default
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("Default", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.Default;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("Default", ActiveXInvokeKind.PropertySet);
				}

				ocx.Default = value;
			}
		}

		/// <summary>
		/// A short value kept by the control itself. It is unrelated to the Windows Forms Cursor
		/// property.
		/// </summary>
		[DispId(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short DragCursor
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("DragCursor", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.DragCursor;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("DragCursor", ActiveXInvokeKind.PropertySet);
				}

				ocx.DragCursor = value;
			}
		}

		[DispId(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual LorriVik.TxDragMode DragMode
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("DragMode", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.DragMode;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("DragMode", ActiveXInvokeKind.PropertySet);
				}

				ocx.DragMode = value;
			}
		}

		/// <summary>
		/// -514 is the standard Enabled dispatch id. Unlike the guarded properties, this one never
		/// throws when ocx is null.
		/// </summary>
		[DispId(-514), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		public override bool Enabled
		{
			get
			{
				// Reads the control only when it exists and its properties are valid. Otherwise it
				// returns the value stored on the host, so early or design-time reads still work.
				if( ocx != null && PropsValid() )
				{
					return ocx.Enabled;
				}
 else
				{
					return base.Enabled;
				}
			}

			set
			{
				// Stores the value on the host first, so it is kept even when no control is
				// attached yet. The control gets it only if ocx is set.
				base.Enabled = value;
				if( ocx != null )
				{
					ocx.Enabled = value;
				}
			}
		}

		[DispId(-512), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		[ComAliasName("stdole.IFontDisp")]
		public override Font Font
		{
			get
			{
				if( ocx != null && PropsValid() )
				{
					return AxHost.GetFontFromIFont( ocx.Font );
				}
 else
				{
					return base.Font;
				}
			}

			set
			{
				// Converts the managed Font to an OLE font before changing anything, so a failed
				// conversion leaves both the host and the control untouched.
				stdole.IFontDisp ifont = (stdole.IFontDisp) AxHost.GetIFontFromFont( value );

				base.Font = value;
				if( ocx != null )
				{
					// let_Font is the COM property put for Font and hands the control the
					// converted IFontDisp.
					ocx.let_Font( ifont );
				}
			}

		}

		/// <summary>
		/// Maps to the control's own Visible property. Control.Visible on the host is a separate
		/// property.
		/// </summary>
		[DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool CtlVisible
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("CtlVisible", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.Visible;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("CtlVisible", ActiveXInvokeKind.PropertySet);
				}

				ocx.Visible = value;
			}
		}

		[DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool DoubleBuffered
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("DoubleBuffered", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.DoubleBuffered;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("DoubleBuffered", ActiveXInvokeKind.PropertySet);
				}

				ocx.DoubleBuffered = value;
			}
		}

		/// <summary>
		/// Read-only: the control exposes no setter for this value.
		/// </summary>
		[DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual int VisibleDockClientCount
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("VisibleDockClientCount", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.VisibleDockClientCount;
			}
		}

		/// <summary>
		/// Maps to the control's Cursor, a short value. Control.Cursor on the host is a separate
		/// property.
		/// </summary>
		[DispId(17), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short CtlCursor
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("CtlCursor", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.Cursor;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("CtlCursor", ActiveXInvokeKind.PropertySet);
				}

				ocx.Cursor = value;
			}
		}

		[DispId(16), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SearchStr
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("SearchStr", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.SearchStr;
			}

			set
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("SearchStr", ActiveXInvokeKind.PropertySet);
				}

				ocx.SearchStr = value;
			}
		}

		/// <summary>
		/// Read-only status reported by the control.
		/// </summary>
		[DispId(26), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool DeviceReady
		{
			get
			{
				if( ocx == null )
				{
					throw new AxHost.InvalidActiveXStateException("DeviceReady", ActiveXInvokeKind.PropertyGet);
				}

				return ocx.DeviceReady;
			}
		}

		#endregion


		#region ICardReaderEvents_Event

		public event ICardReaderEvents_OnKeyPressEventHandler OnKeyPress
		{
			// Synchronized accessors lock on the instance, so adding and removing handlers from
			// different threads does not lose a subscription.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_OnOnKeyPressEvent += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_OnOnKeyPressEvent -= value;
			}
		}

		public event System.EventHandler OnClick
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_OnOnClickEvent += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_OnOnClickEvent -= value;
			}

		}

		#endregion

		#region Methods

		/// <summary>
		/// This and every method below check ocx and otherwise make a direct call to the control.
		/// The command is passed by ref, so the caller's string may be changed by the control. The
		/// return value is whatever string the control produces.
		/// </summary>
		public virtual string SendCommandHEX(ref string command)
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("SendCommandHEX", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.SendCommandHEX(ref command);
		}

		/// <summary>
		/// Returns the control's bool result unchanged. This method attaches no meaning to true or
		/// false.
		/// </summary>
		public virtual bool ResetDevice()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("ResetDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.ResetDevice();
		}

		public virtual bool CloseDevice()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("CloseDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.CloseDevice();
		}

		public virtual bool OpenDevice()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("OpenDevice", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.OpenDevice();
		}

		public virtual void BC_Remove_Segment()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Remove_Segment", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Remove_Segment();
		}

		public virtual void BC_Add_Segment()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Add_Segment", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Add_Segment();
		}

		public virtual void BC_Add_Master_Data()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Add_Master_Data", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Add_Master_Data();
		}

		public virtual void BC_Idle()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Idle", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Idle();
		}

		public virtual void BC_Make_CRC()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Make_CRC", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Make_CRC();
		}

		public virtual void BC_Read()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Read", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Read();
		}

		public virtual void BC_Search_Segment()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Search_Segment", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Search_Segment();
		}

		public virtual void BC_Select_TXP()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Select_TXP", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Select_TXP();
		}

		/// <summary>
		/// All four out values come from the control. The wrapper neither checks nor changes them.
		/// </summary>
		public virtual void BC_Search_TXP(out sbyte sTAT, out sbyte nbrTXP, out byte typeTXP1, out string uIDTXP1)
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("BC_Search_TXP", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			 ocx.BC_Search_TXP(out sTAT, out nbrTXP, out typeTXP1, out uIDTXP1);
		}

		public virtual string GetCardType()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("GetCardType", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetCardType();
		}

		public virtual string GetVersion()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("GetVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetVersion();
		}

		public virtual string GetUniqueNumber()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("GetUniqueNumber", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetUniqueNumber();
		}

		public virtual string GetCardNumber()
		{
			if( ocx == null )
			{
				throw new AxHost.InvalidActiveXStateException("GetCardNumber", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			return ocx.GetCardNumber();
		}

		#endregion

		/// <summary>
		/// Called by base class AxHost during Handle creation.  Creates connection point sink and subscribes event handlers, if any.
		/// </summary>
		protected override void CreateSink()
		{
			//Create an instance of the client-side wrapper class that implements that event interface
			try
			{
				// Any failure here is swallowed: the wrapper keeps working, but no control events
				// reach the .NET handlers.
				eventMulticaster = new AxCardReaderEventMulticaster(this);

				// Registers the multicaster with the control's connection point for
				// ICardReaderEvents. This step needs ocx to be non-null already.
				cookie = new AxHost.ConnectionPointCookie( ocx, eventMulticaster, typeof(LorriVik.ICardReaderEvents) );
			}
			catch ( Exception )
			{
			}
		}
	

		/// <summary>
		/// Called by AxHost to detach the connection point sink.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				// Unhooks the sink. Errors are ignored, including the case where cookie was never
				// set.
				cookie.Disconnect();
			}
			catch ( Exception )
			{
			}
		}


		/// <summary>
		/// Called by Base class AxHost, queries the control for its interface(s).
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				// A failed cast is swallowed and leaves ocx null. Every guarded member then throws
				// until a later attach succeeds.
				ocx = (LorriVik.ICardReader)GetOcx();
			}
			catch ( Exception )
			{
			}
		}


		internal void RaiseOnOnKeyPress(object sender, ICardReaderEvents_OnKeyPressEvent e)
		{
			// Skips the call when no handler is attached.
			if (_OnOnKeyPressEvent != null)
			{
				// Handlers run on the thread that delivered the COM callback, in the order they
				// were added.
				_OnOnKeyPressEvent( sender, e);
			}

		}

		internal void RaiseOnOnClick(object sender, System.EventArgs e)
		{
			// Skips the call when no handler is attached.
			if (_OnOnClickEvent != null)
			{
				_OnOnClickEvent( sender, e);
			}

		}
	}

	/// <summary>
	/// Carries the key code to handlers. The field is public and writable so a handler can change
	/// the key that goes back to the control.
	/// </summary>
	public class ICardReaderEvents_OnKeyPressEvent
	{
		public short key;
		public ICardReaderEvents_OnKeyPressEvent(short key)
		{
			this.key = key;
		}
	}

	/// <summary>
	/// Handler signature for OnKeyPress. The sender is the AxCardReader, not the COM object.
	/// </summary>
	public delegate void ICardReaderEvents_OnKeyPressEventHandler(object sender, ICardReaderEvents_OnKeyPressEvent e);

	/// <summary>
	/// Implements the control's event interface on the .NET side and turns each COM callback into a
	/// call on its parent wrapper.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AxCardReaderEventMulticaster : LorriVik.ICardReaderEvents
	{
		/// <summary>
		/// Set once in the constructor. Every callback raises its event through this wrapper.
		/// </summary>
		private AxCardReader parent;

		public AxCardReaderEventMulticaster(AxCardReader parent)
		{
			this.parent = parent;
		}

		// the control's OnCIR has no event in this wrapper
		public virtual void OnCIR()
		{
		}

		/// <summary>
		/// Passes the key by ref in both directions. It is copied into e, handlers may change
		/// e.key, and the final value is written back. For example, a handler that sets e.key to 0
		/// makes the control receive 0. With no handlers, the key comes back unchanged.
		/// </summary>
		public virtual void OnKeyPress(ref short key)
		{
			ICardReaderEvents_OnKeyPressEvent e = new ICardReaderEvents_OnKeyPressEvent(key);
			parent.RaiseOnOnKeyPress(parent, e);
			key = e.key;
		}

		public virtual void OnClick()
		{
			// A fresh empty EventArgs is created for every click.
			System.EventArgs e = new System.EventArgs();
			parent.RaiseOnOnClick(parent, e);
		}
	}

}
