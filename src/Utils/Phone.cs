/*
 * Places a phone call through the native phone.dll PhoneMakeCall function. AltenoCall builds a
 * dial string from the number and DTMF digits and, when a sound value is registered, moves the
 * configured volume into TempInitVol and sets InitVol to "0". It then hands the string to
 * MakeCall, which passes a null-terminated copy's address in a PhoneMakeCallInfo structure with a
 * prompt or default flag.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using Alteno.Framework;

namespace Alteno.Utils
{

    public class Phone
    {
        static long PMCF_DEFAULT = 1;
        static long PMCF_PROMPTBEFORECALLING = 0X2;

        public static void AltenoCall(string number,string sid,string dtmf)
        {
            // The dial string is the number, a literal "p", then the DTMF digits; number "123" and
            // dtmf "45" give "123p45".
            StringBuilder sb= new StringBuilder();

            sb.Append(number);
            sb.Append("p");
            sb.Append(dtmf);
            Logger.Log.Debug("Call: " + sb.ToString());

            #region --read previous vol & set to 0--
                // The volume is saved only when it is not already "0", so a second call before it
                // is restored does not overwrite TempInitVol with "0".
                if ((ConfigManager.Instance.HasSoundValueRegedit()) && 
                    (ConfigManager.Instance.InitVol != "0"))
                {
                    ConfigManager.Instance.TempInitVol = ConfigManager.Instance.InitVol;
                    ConfigManager.Instance.InitVol = "0";
                }

#endregion --end1--

            MakeCall(sb.ToString());
        }
        [DllImport("phone.dll")]
        private static extern IntPtr PhoneMakeCall(ref PhoneMakeCallInfo ppmci);
        struct PhoneMakeCallInfo
        {
            public IntPtr cbSize;                                   //Size of struct
            public IntPtr dwFlags;                                  //Dialer Flags
            public IntPtr pszDestAddress;                               //Destination Address
            public IntPtr pszAppName;                               //App Name
            public IntPtr pszCalledParty;                               //Called Party
            public IntPtr pszComment;                               //Comments
        };


        public static void MakeCall(string PhoneNumber)
        {
            MakeCall(PhoneNumber, false);
        }
        public static unsafe void MakeCall(string PhoneNumber, bool PromptBeforeCall)

        {
        
            PhoneNumber = PhoneNumber + '\0';
            IntPtr pinter;
            
                char[] ca = PhoneNumber.ToCharArray();

                // fixed pins the character array, so the address stored in pszDestAddress stays
                // valid until PhoneMakeCall returns.
                fixed (char* p = &ca[0])
                {
                    PhoneMakeCallInfo phone = new PhoneMakeCallInfo();
                    phone.cbSize = (IntPtr)Marshal.SizeOf(phone);
                    phone.pszDestAddress = (IntPtr)p;


                    if (PromptBeforeCall)
                        phone.dwFlags = (IntPtr)PMCF_PROMPTBEFORECALLING;
                    else
                        phone.dwFlags = (IntPtr)PMCF_DEFAULT;

                    pinter = PhoneMakeCall(ref phone);
                }

        }
    }
}
