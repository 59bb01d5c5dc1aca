/*
 * Receives WM_COPYDATA messages carrying a Unicode URL and takes the text after a "skype:" prefix
 * as a user ID. If a matching buddy exists, it opens a chat with that buddy and brings the
 * application window forward. Otherwise it asks the contacts list form to add that ID. The
 * window's title is set to a fixed marker string when it is constructed. Every message, handled or
 * not, is passed on to the base window procedure.
 */
using System;
using System.Reflection;

using Alteno.Framework;
using Alteno.Model;
using Alteno.Utils;

using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;

namespace Alteno.Form
{
    class ProtocolMsgWindows : MessageWindow
    {
        [DllImport("coredll.dll")]
        public static extern int SetWindowText(IntPtr hwnd, String lpString);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern void SetForegroundWindow(IntPtr hWnd);

        public const string MsgWndSuffix = "###UrlProtocolMsgWnd###";
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// Read from the message's lParam: cbData is the payload size in bytes, and lpData is its
        /// address held as a 32-bit int.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public int dwData;
            public int cbData;
            public int lpData;
        }

        public ProtocolMsgWindows()
        {
            SetWindowText(Hwnd, MsgWndSuffix);
        }

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_COPYDATA:
                    COPYDATASTRUCT cds =
                        new COPYDATASTRUCT();

                    IntPtr lParam = m.LParam;
                    if (lParam == IntPtr.Zero)
                        break;

                    cds = (COPYDATASTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                    // Fewer than 2 bytes cannot hold a single UTF-16 character.
                    if (cds.lpData == 0 || cds.cbData < 2)
                        break;

                    IntPtr ptr = new IntPtr(cds.lpData);
                    // The payload is UTF-16, so cbData bytes give cbData / 2 characters (for
                    // example, 24 bytes yield 12 characters), and anything from the first NUL on
                    // is dropped.
                    string url = System.Runtime.InteropServices.Marshal.PtrToStringUni(ptr, cds.cbData / 2);
                    int nul = url.IndexOf('\0');
                    if (nul >= 0)
                        url = url.Substring(0, nul);
                    url = UrlEncoder.UTF8Decode(url);
                    url = AltenoUtils.Trim(url);

                    // Only the search uses the lowercased copy, so the prefix matches in any case
                    // while the ID keeps its original case.
                    int i = url.ToLower().IndexOf("skype:");
                    if (i >= 0)
                    {
                        string userID = url.Substring(i + 6);
                        userID = AltenoUtils.Trim(userID);

                        if (!AltenoUtils.IsEmpty(userID))
                        {
                            // A "//id/" form loses its slashes: "//bob/" has length 6, so
                            // Substring(2, 3) gives "bob".
                            if (userID.IndexOf("//") == 0 && userID.EndsWith("/"))
                                userID = userID.Substring(2, Math.Max(0, userID.Length - 3));

                            Contacts cont = DataRepository.Instance.BuddyList.FetchBuddy(userID);
                            if (cont != null)
                            {
                                ContactsListForm clf = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
                                clf.openChat(cont);

                                string curAssemblyPath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
                                // Finds the application's window by a fixed class name, with the
                                // running module's full path as the title.
                                IntPtr hwnd = NativeMethods.FindWindow("#NETCF_AGL_PARK_", curAssemblyPath);
                                SetForegroundWindow((IntPtr)((int)hwnd | 0x00000001));
                            }
                            else
                            {
                                ContactsListForm clf = (ContactsListForm)FormManager.Instance.GetBaseForm("Alteno.Form.ContactsListForm");
                                clf.addContact(userID);
                            }
                        }
                    }

                    break;
            }
            base.WndProc(ref m);
        }
    }
}
