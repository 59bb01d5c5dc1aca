using System;
using System.ComponentModel;

using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Alteno.Component
{
    public class IMEControl: Control
    {
        /// <summary>
        /// Escape code passed to ImmEscape to set the input mode.
        /// </summary>
        protected static readonly uint IME_ESC_SET_MODE = 0x0800;

        protected static readonly IntPtr IM_SPELL = (IntPtr)0;
        protected static readonly IntPtr IM_NUMBERS = (IntPtr)2;

        [DllImport("coredll.dll")]
        //stuff to allow changing between english and numbers

        protected static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("coredll.dll")]
        protected static extern bool ImmSetOpenStatus(IntPtr hWnd, bool fOpen);

        [DllImport("coredll.dll")]
        protected static extern uint ImmEscape(IntPtr hKL, IntPtr hIMC, uint uEscape, IntPtr lpData);

        /// <summary>
        /// Letters mode is the default until IMEMode is set.
        /// </summary>
        private ImeMode imemode = ImeMode.MODE_ABC;

        protected IntPtr hC = IntPtr.Zero;

        public enum ImeMode
        {
            MODE_ABC = 0,
            MODE_123 = 1,
        }


        [DllImport("coredll.dll")]
        //stuff to allow changing between english and numbers
        private static extern IntPtr GetFocus();

        /// <summary>
        /// The mode is applied only on gaining focus, so setting IMEMode while focused takes effect
        /// at the next focus.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // The context is taken from whichever window has focus now and kept for OnLostFocus to
            // close.
            hC = ImmGetContext(GetFocus());
            ImmSetOpenStatus(hC, true);
            if (imemode == ImeMode.MODE_ABC)
                ImmEscape(IntPtr.Zero, hC, IME_ESC_SET_MODE, IM_SPELL);
            else if (imemode == ImeMode.MODE_123)
                ImmEscape(IntPtr.Zero, hC, IME_ESC_SET_MODE, IM_NUMBERS);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Closes the same context opened in OnGotFocus.
            ImmSetOpenStatus(hC, false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Takes focus on tap so OnGotFocus applies the input mode.
            base.Focus();
        }

        /// <summary>
        /// On the phone a new control starts with a size; the list controls build their
        /// off-screen bitmaps from it in their constructors.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            get { return new System.Drawing.Size(100, 100); }
        }

        /// <summary>
        /// The arrow keys reach OnKeyDown, as on the phone, instead of moving the focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            if (key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right)
                return true;
            return base.IsInputKey(keyData);
        }

        public ImeMode IMEMode
        {
            set { this.imemode = value; }
            get { return this.imemode; }
        }
    }
}
