/*
 * Forwards card reader events from the ICardReaderEvents sink interface to the owning AxCardReader
 * by calling its matching raise method with the parent as sender. Key presses travel in a mutable
 * event object so handlers can replace the key code before it returns to the caller.
 */
namespace AxSolviNia
{
    using SolviNia = LorriVik;
    
    
    /// <summary>
    ///OnKeyPress Event Description 
    ///</summary>
    public class ICardReaderEvents_OnKeyPressEvent
    {
        
        /// <summary>
        /// Public and writable so a handler can change the key code.
        /// </summary>
        public short key;
        
        public ICardReaderEvents_OnKeyPressEvent(short key)
        {
            this.key = key;
        }
    }
    
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class AxCardReaderEventMulticaster : SolviNia.ICardReaderEvents
    {
        
        /// <summary>
        /// Receives every forwarded event.
        /// </summary>
        private AxCardReader parent;
        
        public AxCardReaderEventMulticaster(AxCardReader parent)
        {
            this.parent = parent;
        }
        
        // DISPID: OnCIR
        public virtual void OnCIR()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnCIR(parent, e);
        }
        
        // DISPID: OnKeyPress
        public virtual void OnKeyPress(ref short key)
        {
            ICardReaderEvents_OnKeyPressEvent e = new ICardReaderEvents_OnKeyPressEvent(key);
            parent.RaiseOnOnKeyPress(parent, e);
            // Copied back after handlers run, so the caller sees any replaced key.
            key = e.key;
        }
        
        // DISPID: OnClick
        public virtual void OnClick()
        {
            System.EventArgs e = new System.EventArgs();
            parent.RaiseOnOnClick(parent, e);
        }
    }
    
    public delegate void ICardReaderEvents_OnKeyPressEventHandler(object sender, ICardReaderEvents_OnKeyPressEvent e);
}
