// Stands in for Microsoft.WindowsCE.Forms (the Compact Framework's device forms assembly):
// the soft keyboard panel and the hidden message window. Only the members the program calls.
using System;
using System.Drawing;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// The soft keyboard. There is none here, so it is never shown and never changes.
    /// </summary>
    public class InputPanel
    {
        public bool Enabled => false;

        public Rectangle Bounds => Rectangle.Empty;

        /// <summary>
        /// Never raised.
        /// </summary>
        public event EventHandler EnabledChanged
        {
            add { }
            remove { }
        }
    }

    /// <summary>
    /// A window message as a message window receives it.
    /// </summary>
    public struct Message
    {
        public int Msg { get; set; }
        public IntPtr WParam { get; set; }
        public IntPtr LParam { get; set; }
    }

    /// <summary>
    /// A hidden window that only receives messages. Only native code posts to these windows, so
    /// here WndProc is never called; Hwnd is a made-up handle, distinct per window, that only
    /// reaches the native stand-ins.
    /// </summary>
    public class MessageWindow
    {
        private static int lastHwnd = 0x10000;

        public IntPtr Hwnd { get; } = (IntPtr)Interlocked.Increment(ref lastHwnd);

        protected virtual void WndProc(ref Message m)
        {
        }
    }
}
