// Stand-in for System.Windows.Forms.AxHost, the container of an ActiveX control: Mono's AxHost has no ActiveX support.
// It creates the control as COM's class registration would, from the class of this assembly that carries the CLSID
// as its [Guid] and is not a COM import (stubs/CardReaderControl.cs), and places it inside itself.
namespace System.Windows.Forms
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public abstract class AxHost : Control, ISupportInitialize
    {
        private readonly Guid clsid;
        private object ocx;

        protected AxHost(string clsid)
        {
            this.clsid = new Guid(clsid);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public State OcxState { get; set; }

        public new virtual bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            CreateInstance();
        }

        public object GetOcx()
        {
            return ocx;
        }

        protected bool PropsValid()
        {
            return ocx != null;
        }

        protected virtual void AttachInterfaces()
        {
        }

        protected virtual void CreateSink()
        {
        }

        protected virtual void DetachSink()
        {
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            CreateInstance();
            base.OnHandleCreated(e);
            CreateSink();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            DetachSink();
            base.OnHandleDestroyed(e);
        }

        private void CreateInstance()
        {
            if (ocx != null)
            {
                return;
            }
            foreach (Type type in typeof(AxHost).Assembly.GetTypes())
            {
                if (type.IsClass && !type.IsImport && type.IsDefined(typeof(GuidAttribute), false) && type.GUID == clsid)
                {
                    ocx = Activator.CreateInstance(type);
                }
            }
            Control control = ocx as Control;
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
            AttachInterfaces();
        }

        protected internal static Font GetFontFromIFont(object font)
        {
            stdole.IFontDisp ifont = (stdole.IFontDisp)font;
            FontStyle style = (ifont.Bold ? FontStyle.Bold : FontStyle.Regular) | (ifont.Italic ? FontStyle.Italic : FontStyle.Regular)
                | (ifont.Underline ? FontStyle.Underline : FontStyle.Regular) | (ifont.Strikethrough ? FontStyle.Strikeout : FontStyle.Regular);
            return new Font(ifont.Name, (float)ifont.Size, style, GraphicsUnit.Point, (byte)ifont.Charset);
        }

        protected internal static object GetIFontFromFont(Font font)
        {
            return new FontDisp { Name = font.Name, Size = (decimal)font.SizeInPoints, Bold = font.Bold, Italic = font.Italic,
                Underline = font.Underline, Strikethrough = font.Strikeout, Weight = (short)(font.Bold ? 700 : 400), Charset = font.GdiCharSet };
        }

        private sealed class FontDisp : stdole.IFontDisp
        {
            public string Name { get; set; }
            public decimal Size { get; set; }
            public bool Bold { get; set; }
            public bool Italic { get; set; }
            public bool Underline { get; set; }
            public bool Strikethrough { get; set; }
            public short Weight { get; set; }
            public short Charset { get; set; }
        }

        [AttributeUsage(AttributeTargets.Class)]
        public sealed class ClsidAttribute : Attribute
        {
            /// <summary>
            /// The CLSID string is ignored and there is no Value property, unlike the framework's
            /// AxHost.ClsidAttribute, which keeps the string in Value.
            /// </summary>
            public ClsidAttribute(string clsid)
            {
            }
        }

        public enum ActiveXInvokeKind
        {
            MethodInvoke,
            PropertyGet,
            PropertySet
        }

        public class InvalidActiveXStateException : Exception
        {
            public InvalidActiveXStateException(string name, ActiveXInvokeKind kind)
                : base(kind + " " + name + ": the ActiveX control is not created")
            {
            }
        }

        public class ConnectionPointCookie
        {
            private IConnectionPoint connectionPoint;
            private int cookie;

            public ConnectionPointCookie(object source, object sink, Type eventInterface)
            {
                Guid riid = eventInterface.GUID;
                ((IConnectionPointContainer)source).FindConnectionPoint(ref riid, out connectionPoint);
                connectionPoint.Advise(sink, out cookie);
            }

            public void Disconnect()
            {
                connectionPoint.Unadvise(cookie);
            }
        }

        /// <summary>
        /// State is empty here, unlike the framework's AxHost.State, which carries the control's
        /// persisted property data.
        /// </summary>
        [Serializable]
        public class State
        {
        }
    }
}
