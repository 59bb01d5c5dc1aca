using System;
using System.Runtime.InteropServices;

namespace Alteno.Utils 
{
    /// <summary>
    /// This class contain wrapper to call native (win32) methods
    /// </summary>
    internal class NativeMethods
    {
        /// <summary>
        /// Entry point from the application's own native helper library; callers should go through
        /// SHNavigateBack so a load failure is logged rather than thrown.
        /// </summary>
        [DllImport("alteNoUtil.dll")]
        internal static extern void alteNoSHNavigateBack();

        /// <summary>
        /// Call win32 GetCapture function to get Window Handle of the windows that has mouse capture,
        /// otherwise this function will return null that mean no windows has mouse capture
        /// see win32 GetCapture function documentations for details
        /// </summary>
        /// <created>16.11.2007</created>
        /// <returns>Form that has mouse capture , or null</returns>
        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern IntPtr GetCapture();
		/// <summary>
		/// change windows state, see win32 ShowWindow document for more information
		/// </summary>
		/// <created>01.28.2008</created>
		/// <param name="hwnd"> the window handle you want to change state</param>
		/// <param name="shStatus"> new state of window </param>
		[DllImport("coredll.dll")]
		internal static extern void ShowWindow(IntPtr hwnd, int shStatus);

		/// <summary>
		/// Make the window to active
		/// </summary>
		/// <created>01.28.2008</created>
		/// <param name="hWnd">the window handle you want to set active</param>
		/// <returns> operation status</returns>
		[DllImport("coredll.dll")]
		internal static extern bool SetActiveWindow(IntPtr hWnd);

		/// <summary>
		/// Return window handle of the window by matching windows class and/or text
		/// </summary>
		/// <param name="lpClassName">Windows class name, or null if we not match the class</param>
		/// <param name="lpWindowName">Windows text, or null if we not match the text</param>
		/// <returns>Window found to match our constraint, or null</returns>
		[DllImport("coredll.dll", EntryPoint = "FindWindowW", SetLastError = true)]
		internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		/// <summary>
		/// Return Window handle of the window that has keyboard focus
		/// </summary>
		/// <returns>window handle that has focus</returns>
		[DllImport("coredll.dll")]
		internal static extern IntPtr GetFocus();

		/// <summary>
		/// Call win32 SendMessage ,see win32 documentation for details
		/// </summary>
		/// <param name="hWnd">window handle</param>
		/// <param name="Message">message</param>
		/// <param name="wParam">extra message data</param>
		/// <param name="lParam">extra message data</param>
		/// <returns>operarion specific return value</returns>
		[DllImport("coredll.dll")]
		internal static extern int SendMessage(IntPtr hWnd,
												uint Message,
												uint wParam,
												uint lParam);






        /// <summary>
        /// The out fields of the info object are written back only because it is a class passed by
        /// reference.
        /// </summary>
        [DllImport("coredll", SetLastError = true)]
        internal static extern bool ShellExecuteEx(ShellExecuteInfo ex);

        /// <summary>
        /// Managed mirror of the native SHELLEXECUTEINFO. It is a class, so it is passed by
        /// reference to ShellExecuteEx; the field order and sizes must match the native layout
        /// exactly or the call reads garbage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ShellExecuteInfo
        {
            /// <summary>
            /// The native function checks cbSize against the struct size. Fifteen 4-byte fields
            /// make 60 bytes, which holds only while IntPtr is 4 bytes on the device.
            /// </summary>
            public UInt32 cbSize = 60;
            /// <summary>
            /// Default mask value kept for every call; change it only together with the fields that
            /// the mask makes the native side read or write.
            /// </summary>
            public UInt32 fMask = 0x40;
            public IntPtr hwnd = IntPtr.Zero;
            public IntPtr lpVerb = IntPtr.Zero;
            public IntPtr lpFile = IntPtr.Zero;
            public IntPtr lpParameters = IntPtr.Zero;
            public IntPtr lpDirectory=IntPtr.Zero;
            public Int32 nShow = 0;
            public IntPtr hInstApp = IntPtr.Zero;
            public IntPtr lpIDList = IntPtr.Zero;
            public IntPtr lpClass = IntPtr.Zero;
            public IntPtr hkeyClass = IntPtr.Zero;
            public UInt32 dwHotKey = 0;
            public IntPtr hIcon = IntPtr.Zero;
            /// <summary>
            /// Filled in by the native call only when the mask asks for a process handle; the
            /// caller then owns that handle.
            /// </summary>
            public IntPtr hProcess = IntPtr.Zero;
        }

        /// <summary>
        /// Message sent with SendMessage to switch an edit control's input mode; wParam is zero and
        /// lParam takes one of the EIM values below.
        /// </summary>
        public const uint EM_SETINPUTMODE = 222U;
        public const uint EIM_SPELL = 0;
        public const uint EIM_AMBIG = 1U;
        public const uint EIM_NUMBERS = 2U;

        /// <summary>
        /// Wrapper that logs instead of throwing, so a missing or failing native library never
        /// brings down the caller; navigation is simply skipped in that case.
        /// </summary>
        internal static void SHNavigateBack()
        {
            try
            {
                alteNoSHNavigateBack(); 
            }
            catch(System.Exception err)
            {
                Logger.Log.Error("SHNavigateBack error :"+err.Message);
            }
        }

    }

}
