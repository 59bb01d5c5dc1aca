using System;
using System.Runtime.InteropServices;
using Alteno.Utils;

namespace Alteno.Framework
{
    /// <summary>
    /// Wrapper Class for the Native API: ShellExecuteEx
    /// </summary>
    public class HelpUtil
    {
        #region Public Functions

        /// <summary>
        /// The controller method to accept the filename and arguments request.
        /// </summary>
        /// <param name="file">The File Name</param>
        /// <param name="args">Any arguments. Leave blank if none.</param>
        /// <returns>Returns true if successful and false if error has occurred</returns>
        public static bool exec(string file, string args)
        {
            // Calls ShellExecuteEx to open a file or start a program. It returns the native
            // result, true on success.
            NativeMethods.ShellExecuteInfo info = new NativeMethods.ShellExecuteInfo();
            // Each string gets a null terminator and is pinned, so the address passed to native
            // code stays valid during the call.
            GCHandle fileHandle = GCHandle.Alloc((file + '\0').ToCharArray(), GCHandleType.Pinned);
            // Mono's pinned address is already the first character (on the phone 4 was added to skip
            // the array's length), and a 64-bit pointer does not fit in an int.
            info.lpFile = fileHandle.AddrOfPinnedObject();

            // 1 shows the opened window normally.
            info.nShow = 1;
            GCHandle paramHandle = new GCHandle();
            if (args != null)
            {
                paramHandle = GCHandle.Alloc((args + '\0').ToCharArray(), GCHandleType.Pinned);
                info.lpParameters = paramHandle.AddrOfPinnedObject();
            }
            GCHandle dirHandle = new GCHandle();

            // The handles are freed only after the call, because the native side reads the pinned
            // strings while it runs. An exception here would skip the frees.
            bool retval = NativeMethods.ShellExecuteEx(info);
            if (fileHandle.IsAllocated)
                fileHandle.Free();
            if (paramHandle.IsAllocated)
                paramHandle.Free();
            if (dirHandle.IsAllocated)
                dirHandle.Free();
            return retval;
        }
        #endregion
    }// End of Class
} // End of Namespace
