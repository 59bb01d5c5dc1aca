/*
 * Runs the native vibration routine with count 5, lastTime 400 and spaceTime 200.
 */
using System.Runtime.InteropServices;

namespace Alteno.Utils {
   public class Vibrate {
      [DllImport("alteNoUtil.dll")]
      internal static extern void DoVibrate(int count, int lastTime, int spaceTime);

      public static void DoVibrate() {
         DoVibrate(5, 400, 200);
      }


   }
}
