/*
 * Wraps a native RTC SIP client whose handle is kept in the sip field of one lazily created shared
 * instance. OpenSip must succeed first: LogOn, MakeCall, HangUp and LogOff each return -1 while
 * the handle is zero and otherwise return the native function's result. CloseSip releases the
 * handle so a later OpenSip can create a new client.
 */
using System;
using System.Runtime.InteropServices;

namespace Alteno.Utils
{
    public class SipPhone
    {
        public const int NOT_INIT = -1;
        public const int ALREADY_INIT = 1;
        public const int ALREADY_LOGON = 1;

        private enum RTCStatus
        {
            NOT_CREATE = 0,
            NOT_INIT = 1,
            INITED = 2,
        }

        /// <summary>
        /// Zero means no native client exists; OpenSip sets it, and CloseSip or a failed
        /// initialization resets it.
        /// </summary>
        private IntPtr sip = IntPtr.Zero;

        private static SipPhone instance;
        public static SipPhone Instance
        {
            get
            {
                if (instance == null)
                    instance = new SipPhone();
                return instance;
            }
        }
        [DllImport("RCTCE.dll")]
        private static extern IntPtr NewRTC(IntPtr hwnd);

        [DllImport("RCTCE.dll")]
        private static extern int InitRegisterClient(IntPtr rtcInst);

        [DllImport("RCTCE.dll")]
        private static extern int DoLogOn(IntPtr rtcInst, byte[] bstrUSer, byte[] bstrPAss, byte[] bstrURI,byte[] bstrServer,byte[] bstrTransport);
        [DllImport("RCTCE.dll")]
        private static extern int DoConnect(IntPtr rtcInst, byte[] bstrLocalURI, byte[] bstrDestURI,byte[] cstrCode);
        [DllImport("RCTCE.dll")]
        private static extern int DoLogOff(IntPtr rtcInst);
        [DllImport("RCTCE.dll")]
        private static extern int DoDisConnect(IntPtr rtc);

        [DllImport("RCTCE.dll")]
        private static extern int DisposeRTC(IntPtr rtc);

        public int OpenSip(IntPtr hwnd)
        {
            int ret = 0;
            try
            {
                // An existing handle is kept and 0 returned, so calling OpenSip twice does not
                // create a second client.
                if (sip == IntPtr.Zero)
                {
                    sip = NewRTC(hwnd);
                    if (sip == IntPtr.Zero)
                        ret = -1;
                    else
                    {
                        ret = InitRegisterClient(sip);
                        // A nonzero initialization result is returned to the caller after the
                        // half-created client is disposed and the handle cleared, leaving the
                        // object ready for another OpenSip.
                        if (ret != 0)
                        {
                            DisposeRTC(sip);
                            sip = System.IntPtr.Zero;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                Logger.Log.Error("OpenSip has error:" + ex.Message);
                return -1;
            }
            return ret;
        }

        public int LogOn(string user, string pass,string uri, string server, string protocal)
        {
            int ret = -1;
            try
            {
                if (sip == System.IntPtr.Zero)
                    return -1;

                // Each string is sent as UTF-16 bytes with an appended null character, ending in
                // two zero bytes; user "ab" becomes a six-byte array.
                byte[] ba = System.Text.Encoding.Unicode.GetBytes(user + "\0");
                byte[] baPass = System.Text.Encoding.Unicode.GetBytes(pass + "\0");
                byte[] baServer = System.Text.Encoding.Unicode.GetBytes(server + "\0");
                byte[] baTrans = System.Text.Encoding.Unicode.GetBytes(protocal+"\0");
                byte[] baUri = System.Text.Encoding.Unicode.GetBytes(uri+ "\0");

                // The native call takes the URI before the server, unlike this method's parameter
                // order.
                ret = DoLogOn(sip, ba, baPass ,baUri, baServer, baTrans);
            }
            catch(Exception ex) {
                Logger.Log.Error("LogOn ==>"+ex.Message);
                return -1;
            }
            return ret;
        }
        public int LogOff()
        {
            if (sip == System.IntPtr.Zero)
                return -1;

            return DoLogOff(sip);
        }

        public int MakeCall(string localUri,string dest, string dtmf)
        {
            if (sip == System.IntPtr.Zero)
                return -1;

            byte[] ba = System.Text.Encoding.Unicode.GetBytes(localUri+"\0");
            byte[] baUri = System.Text.Encoding.Unicode.GetBytes(dest + "\0");
            // Unlike the URIs, the DTMF digits are sent as single-byte ASCII with one trailing
            // zero byte.
            byte[] baDtmf = System.Text.Encoding.ASCII.GetBytes(dtmf + "\0");

            return DoConnect(sip, ba, baUri,baDtmf);
        }

        public int HangUp()
        {
            if (sip == System.IntPtr.Zero)
                return -1;

            return DoDisConnect(sip);
        }

        public int CloseSip()
        {
            int ret = 0;
            if (sip != System.IntPtr.Zero)
            {
                try
                {
                    ret = DisposeRTC(sip);
                }
                catch
                {
                    Logger.Log.Debug("Close SIP failed");
                }
                
            }
            else return -1;

            // The handle is cleared even when DisposeRTC throws, and in that case 0 is returned.
            sip = System.IntPtr.Zero;
            return ret;
        }


    }
}
