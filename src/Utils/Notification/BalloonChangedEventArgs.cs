/*
 * Event data holding one read-only Visible flag, set once by the constructor.
 */
using System;

namespace Alteno.Utils.Notification
{
    public class BalloonChangedEventArgs : System.EventArgs
    {
        private bool m_visible;

        public BalloonChangedEventArgs(bool visible)
        {
            m_visible = visible;
        }

        public bool Visible
        {
            get { return m_visible; }
        }
    }
}
