/*
 * Plays a sound file through the Win32 PlaySoundW function and logs whether it succeeded.
 */
using System;
using System.Runtime.InteropServices;

namespace Alteno.Utils
{
   public  class SoundUtils
    {
       public enum SoundFlags
       {
           Alias = 0x00010000,
           FileName = 0x00020000,
           Resource = 0x00040004,
           Sync = 0x0000,
           Async = 0x0001,
           NoDefault = 0x0002,
           Memory = 0x0004,
           Loop = 0x0008,
           NoStop = 0x0010,
           NoWait = 0x00002000,
       }

       [DllImport("coredll.dll", EntryPoint = "PlaySoundW", SetLastError = true)]
       private static extern bool PlaySound(string lpszName, IntPtr hModule,
                                                              SoundFlags dwFlags);

       public static void PlaySound(string fileName)
       {
           // Only FileName is set, so with Sync being zero the sound plays synchronously and the
           // call returns after it ends; a false result is only logged.
           if (PlaySound(fileName, IntPtr.Zero, SoundFlags.FileName))
               Logger.Log.Debug("PlaySound ok. filename = " + fileName);
           else
               Logger.Log.Debug("PlaySound error. filename = " + fileName);
       }
    }
}
